using System;
using System.Collections.Generic;
using System.Drawing;
using Syvator.DigitalSlide;

namespace DSCommon
{
    /// <summary>
    /// A helper class used to manage slides.
    /// </summary>
    public class SlideManager
    {
        /// <summary>
        /// Both data-access objects are created once for the type. If DALFactory throws, every
        /// later use of SlideManager fails with TypeInitializationException.
        /// </summary>
        private static readonly ISlide m_dal = DALFactory.CreateSlide();
        private static readonly ISlideCategory m_SlideCategoryDal = DALFactory.CreateSlideCategory();

        /// <summary>
        /// Adds a slide to the slide table and assigns it to the specific categories.
        /// </summary>
        /// <param name="slideUrl">The slide URL.</param>
        /// <param name="categories">The categories.</param>
        public static void AddSlideToCategories(string slideUrl, IList<int> categories)
        {
            // Passing true marks the slide as categorised. The returned slide carries the ID that
            // the category links need.
            SlideInfo slide = AddSlideToDb(slideUrl, true, false);

            AddSlideToCategories(slide, categories);
        }

        /// <summary>
        /// Adds the slide to database.
        /// </summary>
        /// <param name="slideUrl">The slide URL.</param>
        public static void AddSlideToDb(string slideUrl)
        {
            AddSlideToDb(slideUrl, false, false);
        }

        /// <summary>
        /// Adds the slide to database.
        /// </summary>
        /// <param name="slideUrl">The slide URL.</param>
        /// <param name="overrideUrl">if set to <c>true</c> [override URL].</param>
        public static void AddSlideToDb(string slideUrl, bool overrideUrl)
        {
            AddSlideToDb(slideUrl, false, overrideUrl);
        }

        
        /// <summary>
        /// Add a slide to the Slide table. If the slide already exists, update information.
        /// </summary>
        /// <param name="slideUrl"></param>
        /// <param name="hasCategory"></param>
        /// <param name="overrideUrl">if set to <c>true</c> [override URL].</param>
        /// <returns></returns>
        private static SlideInfo AddSlideToDb(string slideUrl, bool hasCategory, bool overrideUrl)
        {
            // The file is disposed when the method returns, after its values have been copied into
            // slide.
            using (DigitalSlideFile file = new DigitalSlideFile(slideUrl, false))
            {
                // Check the GUID. If it exists, update it.
                // Check the GUID before we put the whole file to memory..
                SlideInfo slide = m_dal.GetSlide(file.Guid);

                if (slide == null)
                {
                    // ImgSize is width x height, for example "1024x768". ImgScanRegion is
                    // (left,top,right,bottom), so X=10, Y=20, Width=100, Height=50 gives
                    // "(10,20,110,70)"; an empty region gives "".
                    slide = new SlideInfo
                                {
                                    Guid = file.Guid,                                    
                                    Name = file.SlideName,
                                    ImgScanObjective = (decimal)file.ScanObjective,
                                    Thumbnail = file.GetThumbnail(),
                                    CreateTime = file.CreateTime,
                                    IsLocal = true,
                                    ImgSize = file.Width + "x" + file.Height,
                                    ImgScanRegion = file.ScanRegion == RectangleF.Empty ? string.Empty : string.Format("({0},{1},{2},{3})", file.ScanRegion.Left, file.ScanRegion.Top, file.ScanRegion.Right, file.ScanRegion.Bottom),
                                    URL = file.SlideFullName,
                                    HasCategory = hasCategory,
                                    FileSize = file.FileSize,
                                    SlideType = (int)file.SlideType
                                };

                    // Add stores the new autonumber in slide.ID.
                    m_dal.Add(slide);
                }
                else
                {
                    // May be another thread or user has updated the slide DB.
                    if (hasCategory)
                        slide.HasCategory = hasCategory;

                    if (overrideUrl)
                        slide.URL = file.SlideFullName;

                    // HasCategory is only ever set to true here and never cleared. The record is
                    // written back only when one of the two flags asks for a change.
                    if (hasCategory || overrideUrl)
                        m_dal.Update(slide);
                }

                return slide;
            }
        }

        private static void AddSlideToCategories(SlideInfo slide, IList<int> categories)
        {
            // Pairs that already exist are skipped, so duplicate IDs in categories or repeated
            // calls never add a second link. SlideOrder is left at its default.
            foreach (int categoryID in categories)
            {
                if (!m_SlideCategoryDal.Exists(slide.ID, categoryID))
                {
                    SlideCategoryInfo sci = new SlideCategoryInfo
                    {
                        SlideID = slide.ID,
                        CategoryID = categoryID
                    };

                    m_SlideCategoryDal.Add(sci);
                }
            }
        }
    }
}

/*
 * Builds a DSInfo description of a digital slide, either from a local slide file or from a remote
 * slide service reached over SOAP. Read chooses the path: network URLs go to GetNetSlide with the
 * synchronization context cleared, and local paths go to GetLocalSlide or GetLocalSubSlide. The
 * network path opens the slide, retries with a password when the service reports code 8, picks the
 * requested image through GetSubImage, copies its metadata, then closes the slide and the client.
 * A negative imageId selects the top-level image on both paths.
 */
namespace DSCommon {
    using System;
    using System.ServiceModel;
    using System.Security.Cryptography.X509Certificates;
    using System.Net.Security;
    using System.Threading;
   
    using DSCommon.SlideService;
    using Syvator.DigitalSlide;

    public class SlideReader {
		public static DSInfo Read(string url, int imageId, string password = null) {

		    if (SlideUrl.IsNetUrl(url))
		    {
		        // Mono's WCF client posts its completion to the current SynchronizationContext;
		        // on a blocked window thread that never runs, so call the service without one
		        SynchronizationContext context = SynchronizationContext.Current;
		        SynchronizationContext.SetSynchronizationContext(null);
		        try
		        {
		            return GetNetSlide(url, imageId, password);
		        }
		        finally
		        {
		            // Restoring in finally puts back the caller's context even when the service
		            // call throws.
		            SynchronizationContext.SetSynchronizationContext(context);
		        }
            }
            else
		    {
		        // Zero or above reads one sub-image; any negative id, such as -1, reads the whole
		        // slide.
		        if (imageId >= 0)
		        {
		            return GetLocalSubSlide(url, imageId);
		        }
		        else
		        {
		            return GetLocalSlide(url);
		        }
		    }
		}

        static DSInfo GetLocalSlide(string url) {
            using (IDigitalSlideFile sld = new DigitalSlideFile(url)) {
                DSInfo si = new DSInfo();
                si.CreateTime = sld.CreateTime;
                si.SlideName = sld.SlideName;
                si.ImageUrl = sld.MdsFileName;
                si.Guid = sld.Guid;
                si.ImageSize = new System.Drawing.Size(sld.Width, sld.Height);

                si.Scale = sld.Scale;
                si.ScanObjective = (float)sld.ScanObjective;
                si.ScanRegion = sld.ScanRegion;
                si.TileFormat = sld.TileFormat;
                si.TierCount = sld.TierCount;
                si.TierSpacing = sld.TierSpacing;
                si.EncryptType = sld.EncryptType;
                return si;
            }
        }

        static DSInfo GetLocalSubSlide(string url, int imageId)
        {
            using (IDigitalSlideFile sld = new DigitalSlideFile(url))
            {
                // The sub-image is closed before the using block disposes the slide file that
                // opened it.
                ISubImage img = sld.OpenSubImage(imageId);

                DSInfo si = new DSInfo();
                si.CreateTime = sld.CreateTime;
                si.SlideName = sld.SlideName;
                si.ImageUrl = img.MdsFileName;
                si.Guid = sld.Guid;
                si.ImageSize = img.ImgSize;

                si.Scale = img.Scale;
                si.ScanObjective = img.ScanObjective;
                si.ScanRegion = img.ScanRegion;
                si.TileFormat = img.TileFormat;
                // Tier count, tier spacing and encryption come from the slide, not from the
                // sub-image.
                si.TierCount = sld.TierCount;
                si.TierSpacing = sld.TierSpacing;
                si.EncryptType = sld.EncryptType;

                img.Close();

                return si;
            }
        }

		static DSInfo GetNetSlide(string url, int imageId, string password = null) {
			DSInfo si = null;
		    var slideUrl = new SlideUrl(url);

		    SlideReaderSoapClient client = null;
			try {
			    // The endpoint configuration named "SlideReaderSoap" supplies the binding, and
			    // slideUrl.ServiceUrl replaces its address.
			    client = new SlideReaderSoapClient("SlideReaderSoap", slideUrl.ServiceUrl);

			    // The cast requires the configured binding to be a BasicHttpBinding; otherwise it
			    // throws InvalidCastException.
			    if (IsHttps(url))
			    {
			        ((BasicHttpBinding)client.Endpoint.Binding).Security.Mode = BasicHttpSecurityMode.Transport;
			    }

				client.Open();

				// open slide, result should be 0
				int result = -1;
				// result starts at -1 and is overwritten with the service's code, where 0 means
				// success.
				SlideInfo slide = client.OpenSlide(slideUrl.SlideID, ref result);

			    if (result == 8) // if errorcode_slide_is_encrypted
			    {
			        // With no password, only the name, EncryptType.Password and the URL are filled
			        // in.
			        if (string.IsNullOrEmpty(password))
			        {
			            si = new DSInfo();
			            si.SlideName = slide.Name;
			            si.EncryptType = EncryptType.Password;
			            si.ImageUrl = url;
			            return si;
			        }

			        // open slide with password, result should be 0
			        slide = client.OpenSlideWithPassword(slideUrl.SlideID, password, ref result);
			    }

			    // Any nonzero code left after the optional password retry yields null.
			    if (result != 0)
			        return null;

			    ImageInfo imageInfo = GetSubImage(slide.Image, imageId);
			    if (imageInfo == null)
			    {
			        // The opened slide is closed before returning null for an image id that
			        // matches nothing.
			        client.CloseSlide(slideUrl.SlideID);
			        return null;
			    }

				si = new DSInfo();
			    // CreateTime counts seconds since 1970-01-01; for example, 86400 becomes
			    // 1970-01-02 00:00.
			    si.CreateTime = new DateTime(1970, 1, 1).AddSeconds(slide.CreateTime);
                si.ImageUrl = url;
                si.Guid = slide.Guid;
                si.ImageSize = new System.Drawing.Size(imageInfo.ImgSize.Width, imageInfo.ImgSize.Height);
                si.Scale = imageInfo.Scale;
                si.ScanObjective = (float)imageInfo.ScanObjective;
                si.ScanRegion = new System.Drawing.RectangleF(imageInfo.ScanRegion.X, imageInfo.ScanRegion.Y, imageInfo.ScanRegion.Width, imageInfo.ScanRegion.Height);
                si.SlideName = slide.Name;
                si.TileFormat = (TileFormat)imageInfo.TileFormat;
                si.TierCount = imageInfo.TierCount;
                si.TierSpacing = imageInfo.TierSpacing;
			    client.CloseSlide(slideUrl.SlideID);
			} finally {
				// Runs on every exit, including the early returns, so the client is always closed
				// once it was created.
				if (client != null)
					client.Close();
			}
			return si;
		}

        private static bool IsHttps(string url)
        {
            return url.StartsWith("https", StringComparison.OrdinalIgnoreCase);
        }

		static ImageInfo GetSubImage(ImageInfo image, int imgId) {
		    if (imgId < 0) {
		        return image;
		    }else
			foreach (ImageInfo im in image.SubImages) {
				if (im.ID == imgId)
					return im;
			}
			return null;
		}
	}
}

/*
 * Import mode set by Parse: UnZip when -Target is given, otherwise AddSlides.
 */
namespace DSImporter
{
    public enum ImportType
    {
        UnZip = 0,
        AddSlides = 1,
    }   
}

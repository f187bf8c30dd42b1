/*
 * Names the cloud storage bucket that holds publicly readable uploaded images.
 */
namespace Tutor.Logic.URL
{
    public static class ImageUploadConst
    {
        public const string PublicBucketName = "tutor-public-image";
    }
}

/*
 * Media operations: pick a PDF as a string result, resize image bytes by size or by megapixels,
 * take several images, and get an image stream.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace CRMApp.Interfaces
{
    public interface IMediaService
    {
        Task<string> PickPDF();
        byte[] ResizeImage(byte[] imageData, float width, float height);
        byte[] ResizeImageBasedOnMegaPixels(byte[] imageData);
        Task<List<string>> TakeMultiImage();
        Task<Stream> GetImageStreamAsync();
    }
}

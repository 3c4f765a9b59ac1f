/*
 * Turns an image into a Base64 string of its BMP encoding and back, so pictures can travel as
 * text. Both directions catch every exception and report failure as an empty string or as null.
 */
using System;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;

namespace Peldetix.Toolbox.RemoteApp.Library
{
  class ImageConverter
  {
    public static string BitmapToBase64(Image image)
    {
      try
      {
        MemoryStream ms = new MemoryStream();
        // The image is re-encoded as BMP whatever format it was loaded from.
        image.Save(ms, ImageFormat.Bmp);
        string returnValue = Convert.ToBase64String(ms.ToArray());
        ms.Close();
        ms.Dispose();

        return returnValue;
      }
      catch { return string.Empty; }
    }

    public static Image GetImageFromString(string base64String)
    {
      try
      {
        byte[] bmpBytes = Convert.FromBase64String(base64String);
        System.IO.MemoryStream ms = new System.IO.MemoryStream(bmpBytes, 0, bmpBytes.Length);
        ms.Write(bmpBytes, 0, bmpBytes.Length);
        Image image = System.Drawing.Image.FromStream(ms, true);

        return image;
      }
      catch { return null; }
    }

  }
}

/*
 * Contract that takes an Image and produces a Bitmap from it.
 */
using System.Drawing;

public interface imageAnalyzer
{
    Bitmap fixPic(Image image);
}

/*
 * Contract for an operation on raw pixel bytes plus their BitmapData, returning bytes.
 */
using System;
using System.Drawing.Imaging;

public interface lockedFunction
{
    Byte[] runFunction(Byte[] rgbValues, int depth, BitmapData bmpData);
}

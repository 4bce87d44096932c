/*
 * Decodes an image from bytes, runs it through a Module1 routine, and re-encodes the result in a
 * format picked from a MIME string, returning the new bytes or null if any step throws. SkinTone
 * and BlockSubstitute follow the same path: decode, transform, dispose the input if a separate
 * bitmap came back, choose the format, then save to a memory stream. Every log entry starts with
 * the method's category tag and the session ID. replacePicsThread only stores the list and radius
 * handed to its constructor.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Drawing;
using System.Drawing.Imaging;

internal class PictureFilter
    {
        public PictureFilter() { }

        public static byte[] SkinTone(byte[] before, int sessionID, String mime)
        {
            String category = "PfSKT";
            try
            {
                // ImageConverter decodes the byte array. If the result is not a Bitmap, the cast
                // throws, and the catch below turns that into a null return.
                Bitmap after = (Bitmap)new ImageConverter().ConvertFrom(before);
                int maskDegree = 1;

                // The degree grows with width by integer division, so 175 px gives 3 and 99 px
                // gives 1. Widths of 50 or less keep the default of 1.
                if (after.Width > 50) {
                    maskDegree = after.Width / 50;
                }

                Bitmap newPic = Module1.fixPic(after, "",maskDegree);
                // The transform may hand back the same instance it was given. Disposing only when
                // the two differ keeps the bitmap that is about to be saved alive.
                if (newPic != after) after.Dispose();
                after = null;

                ImageFormat format;

                // Checks run in order and the first substring match wins, so "image/png" selects
                // Png. A null mime throws here and ends in the null return.
                if (mime.ToLower().Contains("png"))
                {
                    Wellavio.Log.DebugEntry(category + "0" + " SessionID:" + sessionID + " Creating PNG after skinning.");
                    format = ImageFormat.Png;
                }
                else
                {
                    if (mime.ToLower().Contains("jpg") || mime.ToLower().Contains("jpeg"))
                    {
                        Wellavio.Log.DebugEntry(category + "0" + " SessionID:" + sessionID + " Creating JPEG after skinning.");
                        format = ImageFormat.Jpeg;
                    }
                    else
                    {
                        if (mime.ToLower().Contains("gif"))
                        {
                            Wellavio.Log.DebugEntry(category + "0" + " SessionID:" + sessionID + " Creating GIF after skinning.");
                            format = ImageFormat.Gif;
                        }
                        else
                        {
                            if (mime.ToLower().Contains("bmp"))
                            {
                                Wellavio.Log.DebugEntry(category + "0" + " SessionID:" + sessionID + " Creating BMP after skinning.");
                                format = ImageFormat.Bmp;
                            }
                            else
                            {
                                // Icon output is not produced; icon MIME types are saved as Png
                                // instead.
                                if (mime.ToLower().Contains("x-icon"))
                                {
                                    Wellavio.Log.DebugEntry(category + "0" + " SessionID:" + sessionID + " Cannot create an Icon for now. So meanwhile, I create a PNG.");
                                    format = ImageFormat.Png;
                                }
                                else
                                {
                                    // Unmatched types fall back to Jpeg. They are written with
                                    // Entry rather than DebugEntry, so they are logged at the
                                    // ordinary level.
                                    Wellavio.Log.Entry(category + "0" + " SessionID:" + sessionID + " Unknown picture format, creating Jpeg by default: " + mime);
                                    format = ImageFormat.Jpeg;
                                }
                            }
                        }
                    }
                }

                    MemoryStream after2 = new MemoryStream();

                    // The bitmap is saved before it is disposed. ToArray returns a copy of the
                    // stream's contents, so closing the stream afterwards leaves the returned
                    // array intact.
                    newPic.Save(after2, format);
                    newPic.Dispose();
                    byte[] ret2 = after2.ToArray();
                    after2.Close();
                    return ret2;
                }
            catch (Exception e)
            {
                // Only the exception message is logged. Callers get null and must handle it in
                // place of image bytes.
                Wellavio.Log.Entry(category + "0" + " SessionID:" + sessionID + " Error: " + e.Message);
            }
            return null;
        }



        public static byte[] BlockSubstitute(byte[] before, int sessionID, String mime)
        {
            String category = "PfBLS";
            try
            {
                Bitmap after = (Bitmap)new ImageConverter().ConvertFrom(before);
                int maskDegree = 1;

                if (after.Width > 50)
                {
                    maskDegree = after.Width / 50;
                }

                // The same dispose rule as in SkinTone applies to whatever bitmap blockPic
                // returns.
                Bitmap newPic = Module1.blockPic(after);
                if (newPic != after) after.Dispose();
                after = null;

                ImageFormat format;

                // Format selection here matches SkinTone: png, then jpg/jpeg, gif, bmp, x-icon as
                // Png, and anything else as Jpeg.
                if (mime.ToLower().Contains("png"))
                {
                    Wellavio.Log.DebugEntry(category + "0" + " SessionID:" + sessionID + " Creating PNG after skinning.");
                    format = ImageFormat.Png;
                }
                else
                {
                    if (mime.ToLower().Contains("jpg") || mime.ToLower().Contains("jpeg"))
                    {
                        Wellavio.Log.DebugEntry(category + "0" + " SessionID:" + sessionID + " Creating JPEG after skinning.");
                        format = ImageFormat.Jpeg;
                    }
                    else
                    {
                        if (mime.ToLower().Contains("gif"))
                        {
                            Wellavio.Log.DebugEntry(category + "0" + " SessionID:" + sessionID + " Creating GIF after skinning.");
                            format = ImageFormat.Gif;
                        }
                        else
                        {
                            if (mime.ToLower().Contains("bmp"))
                            {
                                Wellavio.Log.DebugEntry(category + "0" + " SessionID:" + sessionID + " Creating BMP after skinning.");
                                format = ImageFormat.Bmp;
                            }
                            else
                            {
                                if (mime.ToLower().Contains("x-icon"))
                                {
                                    Wellavio.Log.DebugEntry(category + "0" + " SessionID:" + sessionID + " Cannot create an Icon for now. So meanwhile, I create a PNG.");
                                    format = ImageFormat.Png;
                                }
                                else
                                {
                                    Wellavio.Log.Entry(category + "0" + " SessionID:" + sessionID + " Unknown picture format, creating Jpeg by default: " + mime);
                                    format = ImageFormat.Jpeg;
                                }
                            }
                        }
                    }
                }

                    MemoryStream after2 = new MemoryStream();

                    // The save-then-dispose order and copy-out through ToArray are the same as in
                    // SkinTone.
                    newPic.Save(after2, format);
                    newPic.Dispose();
                    byte[] ret2 = after2.ToArray();
                    after2.Close();
                    return ret2;
            }
            catch (Exception e)
            {
                // On failure this method, like SkinTone, logs the message and returns null.
                Wellavio.Log.Entry(category + "0" + " SessionID:" + sessionID + " Error: " + e.Message);
            }
            return null;
        }

    }

    /// <summary>
    /// Holds data for other code to read; it has no behaviour of its own beyond the constructor.
    /// </summary>
    internal class replacePicsThread
    {
        public List<string[]> list;

        public int radius;

        /// <summary>
        /// Keeps the caller's list reference as given, so later changes to that list are seen
        /// through this field.
        /// </summary>
        public replacePicsThread(List<String[]> l, int radius)
        {
            list = l;
            this.radius = radius;
        }

    }

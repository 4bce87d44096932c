/*
 * Pulls attribute values out of HTML text with regular expressions, and decodes URL and character
 * escapes. Each extractor runs a fixed set of patterns and keeps only the first match of each
 * pattern, so a caller must call NextMatch on a returned Match to reach later tags. The extractors
 * return null on empty input and whenever an exception is raised inside their try blocks. Every
 * member except the empty dispose pattern is static and keeps no state, so the calls can be made
 * in any order.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using HtmlAgilityPack;

public class internalFunctions : IDisposable
{
    /// <summary>
    /// Singleline lets "." cross line breaks, so a pattern can span a multi-line tag. A failed
    /// match is turned into null, which callers must check. An invalid pattern throws here, because
    /// there is no try block.
    /// </summary>
    public static Match checkRegEx(string e, string html)
    {
        Match m = new Regex(e, RegexOptions.Singleline).Match(html);
        if (m.Success) return m;
        return null;
    }

    /// <summary>
    /// The tag text is put into the pattern unescaped. Group 1 is reused, so in each match
    /// Groups[1].Captures[0] holds the attribute name (src, flashvars or value) and Groups[1].Value
    /// holds the attribute's content. A null html throws inside the try and also returns null.
    /// </summary>
    public static List<Match> getAllSrcsFromTags(string html, string tag)
    {
        try
        {
            if (html == "") return null;
            List<Match> SrcTagMatches = new List<Match>();
            // The optional \\ before each quote accepts JSON-escaped markup. With src=\"a.png\",
            // the class [^"]* keeps the backslash, so the captured value is a.png\.
            string regExDoubleQuoted = "(?i)<" + tag + @"\s+[^>]*(?<1>src|flashvars|value)\s*=\s*\\?\"""
                    + @"(?<1>[^""]*)\\?""[^>]*>";
            string regExSingleQuoted = "(?i)<" + tag + @"\s+[^>]*(?<1>src|flashvars|value)\s*=\s*\'"
                    + @"(?<1>[^']*)\'[^>]*>";
            Regex aTagReg = new Regex(regExDoubleQuoted);
            Match srcTagMatch = aTagReg.Match(html);
            // The list holds at most two entries: the first double-quoted hit and then the first
            // single-quoted hit.
            if (srcTagMatch.Success) SrcTagMatches.Add(srcTagMatch);
            aTagReg = new Regex(regExSingleQuoted);
            srcTagMatch = aTagReg.Match(html);
            if (srcTagMatch.Success) SrcTagMatches.Add(srcTagMatch);
            if (SrcTagMatches.Count > -1) return SrcTagMatches;
            else return null;
        }

        catch (Exception ex)
        {
            return null;
        }
    }

    /// <summary>
    /// Works like getAllSrcsFromTags, but for link and script tags and their src or href attribute.
    /// It returns at most one match per quote style.
    /// </summary>
    public static List<Match> getAllExternalResources(string html)
    {
        try
        {
            if (html == "") return null;
            List<Match> SrcTagMatches = new List<Match>();
            string regExDoubleQuoted = "(?i)<(link|script)\\s+[^>]*(?<1>src|href)\\s*=\\s*\\\"(?<1>[^\"]*)\\\"[^>]*>";
            string regExSingleQuoted = "(?i)<(link|script)\\s+[^>]*(?<1>src|href)\\s*=\\s*\\'(?<1>[^']*)\\'[^>]*>";
            Regex aTagReg = new Regex(regExDoubleQuoted);
            Match srcTagMatch = aTagReg.Match(html);
            if (srcTagMatch.Success) SrcTagMatches.Add(srcTagMatch);
            aTagReg = new Regex(regExSingleQuoted);
            srcTagMatch = aTagReg.Match(html);
            if (srcTagMatch.Success) SrcTagMatches.Add(srcTagMatch);
            if (SrcTagMatches.Count > -1) return SrcTagMatches;
            else return null;
        }

        catch (Exception ex)
        {
            return null;
        }
    }

    /// <summary>
    /// Requires the name attribute to come before content. Group 1 collects name then content, so
    /// Groups[1].Value is the content text and Captures[0] is the name (keywords or description).
    /// </summary>
    public static List<Match> getAllMetaData(string html)
    {
        try
        {
            if (html == "") return null;
            List<Match> SrcTagMatches = new List<Match>();
            string regExDoubleQuoted = "(?i)<meta\\s+[^>]*name\\s*=\\s*\\\""
                                + @"\s*(?<1>keywords|description)\s*\"""
                                + @"[^>]*\s+[^>]*content\s*=\s*\""(?<1>[^\"""
                                + @"]*)\""[^>]*>";
            string regExSingleQuoted = "(?i)<meta\\s+[^>]*name\\s*=\\s*\\\'"
                                + @"\s*(?<1>keywords|description)\s*\'"
                                + @"[^>]*\s+[^>]*content\s*=\s*\'(?<1>[^'"
                                + @"]*)\'[^>]*>";
            Regex aTagReg = new Regex(regExDoubleQuoted);
            Match srcTagMatch = aTagReg.Match(html);
            if (srcTagMatch.Success) SrcTagMatches.Add(srcTagMatch);
            aTagReg = new Regex(regExSingleQuoted);
            srcTagMatch = aTagReg.Match(html);
            if (srcTagMatch.Success) SrcTagMatches.Add(srcTagMatch);
            if (SrcTagMatches.Count > -1) return SrcTagMatches;
            else return null;
        }

        catch (Exception ex)
        {
            return null;
        }
    }

    /// <summary>
    /// Mirror of getAllMetaData for tags that put content first. Here Groups[1].Value is the name
    /// and the content is in Captures[0].
    /// </summary>
    public static List<Match> getAllMetaDataReversed(string html)
    {
        try
        {
            if (html == "") return null;
            List<Match> SrcTagMatches = new List<Match>();
            string regExDoubleQuoted = "(?i)<meta\\s+[^>]*content\\s*=\\s*\\\""
                                + @"(?<1>[^\""" + @"]*)\""[^>]*\s+[^>]*name\s*=\s*\""\s*(?<1>keywords|"
                                + @"description)\s*\""[^>]*>";
            string regExSingleQuoted = "(?i)<meta\\s+[^>]*content\\s*=\\s*\\\'(?<1>[^'" + @"]*)\'[^>]*\s+[^>]*name\s*=\s*\'\s*(?<1>keywords|"
                                + @"description)\s*\'[^>]*>";
            Regex aTagReg = new Regex(regExDoubleQuoted);
            Match srcTagMatch = aTagReg.Match(html);
            if (srcTagMatch.Success) SrcTagMatches.Add(srcTagMatch);
            aTagReg = new Regex(regExSingleQuoted);
            srcTagMatch = aTagReg.Match(html);
            if (srcTagMatch.Success) SrcTagMatches.Add(srcTagMatch);
            if (SrcTagMatches.Count > -1) return SrcTagMatches;
            else return null;
        }

        catch (Exception ex)
        {
            return null;
        }
    }

    /// <summary>
    /// Every pattern except the last two captures into group 1 four times: first attribute name,
    /// its value, second attribute name, its value. Either attribute order is accepted.
    /// </summary>
    public static List<Match> getAllImagesWithData(string html)
    {
        try
        {
            if (html == "") return null;
            List<Match> SrcTagMatches = new List<Match>();
            string regExImgDoubleQuotedAltSrc = "(?i)<img[^>]*" + @"\s+(?<1>alt|src)\s*=\s*\""\s*(?<1>[^\""" + @"]*)\s*\""[^>]*" + @"\s+(?<1>alt|src)\s*=\s*\""(?<1>[^\""" + @"]*)\""[^>]*>";
            // Matches either quote character on each side. The class [^'^\"] excludes ', ^ and ".
            string regExImgAnyQuotedAltSrc = "(?i)<img[^>]*" + @"\s+(?<1>alt|src)\s*=\s*[\'\""]\s*(?<1>[^'^\""]" + @"*)\s*[\'\""][^>]*" + @"\s+(?<1>alt|src)\s*=\s*[\'\""](?<1>[^'^\""]" + @"*)[\'\""][^>]*>";
            string regExImgDoubleQuotedSrcTitle = "(?i)<img[^>]*" + @"\s+(?<1>src|title)\s*=\s*\""\s*(?<1>[^\""" + @"]*)\s*\""[^>]*" + @"\s+(?<1>src|title)\s*=\s*\""(?<1>[^\""" + @"]*)\""[^>]*>";
            string regExImgSingleQuotedSrcTitle = "(?i)<img[^>]*" + @"\s+(?<1>src|title)\s*=\s*\'\s*(?<1>[^']" + @"*)\s*\'[^>]*" + @"\s+(?<1>src|title)\s*=\s*\'(?<1>[^']" + @"*)\'[^>]*>";
            string regExAreaDoubleQuotedAltSrc = "(?i)<area[^>]*" + @"\s+(?<1>alt|src)\s*=\s*\""\s*(?<1>[^\""" + @"]*)\s*\""[^>]*" + @"\s+(?<1>alt|src)\s*=\s*\""(?<1>[^\""" + @"]*)\""[^>]*>";
            string regExAreaSingleQuotedAltSrc = "(?i)<area[^>]*" + @"\s+(?<1>alt|src)\s*=\s*\'\s*(?<1>[^']" + @"*)\s*\'[^>]*" + @"\s+(?<1>alt|src)\s*=\s*\'(?<1>[^']" + @"*)\'[^>]*>";
            // Matches an img that has only a single-quoted src, and only when that src contains a
            // '-'.
            string regExImgEmptyAltSingleQuoted = "(?i)<img[^>]*" + @"\s+(?<1>src)\s*=\s*\'\s*(?<1>[^']*-[^']" + @"*)\s*\'[^>]*>";
            // The double-quoted variant instead needs one of - + _ % somewhere in the src.
            string regExImgEmptyAltDoubleQuoted = "(?i)<img[^>]*" + @"\s+(?<1>src)\s*=\s*\""\s*(?<1>[^\""" + @"]*[-+_%][^\""" + @"]*)\s*\""[^>]*>";
            Regex imgReg = new Regex(regExImgDoubleQuotedAltSrc);
            Match imgTagMatch = imgReg.Match(html);
            if (imgTagMatch.Success) SrcTagMatches.Add(imgTagMatch);
            imgReg = new Regex(regExImgAnyQuotedAltSrc);
            imgTagMatch = imgReg.Match(html);
            if (imgTagMatch.Success) SrcTagMatches.Add(imgTagMatch);
            imgReg = new Regex(regExImgDoubleQuotedSrcTitle);
            imgTagMatch = imgReg.Match(html);
            if (imgTagMatch.Success) SrcTagMatches.Add(imgTagMatch);
            imgReg = new Regex(regExImgSingleQuotedSrcTitle);
            imgTagMatch = imgReg.Match(html);
            if (imgTagMatch.Success) SrcTagMatches.Add(imgTagMatch);
            // If any of the four img patterns matched, the area and src-only patterns are skipped
            // entirely.
            if (SrcTagMatches.Count > 0) return SrcTagMatches;
            imgReg = new Regex(regExAreaDoubleQuotedAltSrc);
            imgTagMatch = imgReg.Match(html);
            if (imgTagMatch.Success) SrcTagMatches.Add(imgTagMatch);
            imgReg = new Regex(regExAreaSingleQuotedAltSrc);
            imgTagMatch = imgReg.Match(html);
            if (imgTagMatch.Success) SrcTagMatches.Add(imgTagMatch);
            imgReg = new Regex(regExImgEmptyAltSingleQuoted);
            imgTagMatch = imgReg.Match(html);
            if (imgTagMatch.Success) SrcTagMatches.Add(imgTagMatch);
            imgReg = new Regex(regExImgEmptyAltDoubleQuoted);
            imgTagMatch = imgReg.Match(html);
            if (imgTagMatch.Success) SrcTagMatches.Add(imgTagMatch);
            if (SrcTagMatches.Count > -1) return SrcTagMatches;
            else return null;
        }

        catch (Exception ex)
        {
            return null;
        }
    }

    /// <summary>
    /// Each term is put into the pattern as regex text, so metacharacters in a term act as syntax.
    /// The list gets up to two matches per term, in term order. A null terms array throws inside
    /// the try and returns null.
    /// </summary>
    public static List<Match> getAllExcludedLinkHrefs(string html, string[] terms)
    {
        try
        {
            if (html == "") return null;
            List<Match> LinkTagMatches = new List<Match>();
            
            foreach (string m in terms)
            {
                // The ".?" lets one character, typically a quote, sit before the term. Because
                // there is no closing \b, "icon" also matches "icon-x".
                string regExDoubleQuoted = "(?i)<link\\s+[^>]*rel\\s*=\\s*.?" + m + @"[^>]*href\s*="
                                + @"\s*\""(?<1>[^\""]*)\""[^>]*>";
                string regExSingleQuoted = "(?i)<link\\s+[^>]*rel\\s*=\\s*.?" + m + @"[^>]*href\s*="
                                    + @"\s*\'(?<1>[^']*)\'[^>]*>";
                Regex aTagReg = new Regex(regExDoubleQuoted);
                Match linkTagMatch = aTagReg.Match(html);
                if (linkTagMatch.Success) LinkTagMatches.Add(linkTagMatch);
                aTagReg = new Regex(regExSingleQuoted);
                linkTagMatch = aTagReg.Match(html);
                if (linkTagMatch.Success) LinkTagMatches.Add(linkTagMatch);
            }
            
            if (LinkTagMatches.Count > -1) return LinkTagMatches;
            else return null;
        }

        catch (Exception ex)
        {
            return null;
        }
    }
    
     /// <summary>
     /// For {"name": 1, "age": 2}, the first match captures name, and NextMatch on it yields age. A
     /// key that contains a quote or comma is not captured.
     /// </summary>
     public static Match getAllJSONFields(string json)
     {
        try
        {
            if (json == "") return null;
            // Regular expression to isolate JSON fields
            Match fm = new Regex("(?i)[{,\\,]\\s*[\\\",\'](?<1>[^\\\",\\\']*)[\\\",\']\\s*:").Match(json);
            // Return match upon success.
            if (fm.Success) return fm;
            else return null;
        }

        catch (Exception ex)
        {
            return null;
        }
     }

     public static string cleanURL(string URL)
     {

         if (URL.StartsWith("http://")) URL = URL.Substring(7); 
         if (URL.StartsWith("https://")) URL = URL.Substring(8); 
         if (URL.StartsWith("//")) URL = URL.Substring(2);
         // &amp; is replaced first, so "&amp;lt;" decodes twice and ends as "<".
         URL = URL.Replace("&amp;", "&").Replace("&quot;", "\"").Replace("&apos;", "\'").Replace("&lt;", "<").Replace("&gt;", ">");
         // Removes the backslash that the src patterns above keep when the quote was escaped as
         // \".
         if (URL.EndsWith("\\")) URL = URL.Substring(0, URL.Length - 1);
         // Everything from the first '#' onward is dropped, even when that '#' came from a decoded
         // entity.
         if (URL.Contains("#")) URL = URL.Substring(0, URL.IndexOf("#"));
         
         return URL;
     }
     
     public static string ReplaceUnicode(Match m) {
        string hexNumberText = m.Groups["Value"].Value;
        return Char.ConvertFromUtf32(Convert.ToInt32(hexNumberText, 16));
     }
     
     /// <summary>
     /// Converts the hex digits to a single char: "&amp;x41;" gives "A". Values above FFFF overflow
     /// Convert.ToChar and throw.
     /// </summary>
     public static string ReplaceASCIIHex(Match m) {
        string hexNumberText = m.Groups["Value"].Value;
        return Convert.ToChar(Convert.ToInt32(hexNumberText, 16)) + "";
     }
     
     /// <summary>
     /// Same as the hex variant but in base 10: "&amp;#65;" gives "A".
     /// </summary>
     public static string ReplaceASCIIDecimal(Match m) {
        string numberText = m.Groups["Value"].Value;
        return Convert.ToChar(Convert.ToInt32(numberText, 10)) + "";
     }
     
     public static string DecodeEncodedNonAsciiCharacters(string value) {
        return Regex.Replace(value, @"\\u(?<Value>[\da-fA-F]{4})", new MatchEvaluator(ReplaceUnicode));
     }
     
     public static string DecodeEncodedAsciiCharactersXHex(string value)
     {
    		// Optional "amp;" also accepts the double-encoded form "&amp;x41;". The digit run may
    		// be empty, as in "&x;", and then the conversion throws out of Replace.
    		return Regex.Replace(
    			value,
    			@"&(amp;)?x(?<Value>0*[0-9a-fA-F]*);",
    			new MatchEvaluator(ReplaceASCIIHex)
    		);
     }
     
     public static string DecodeEncodedAsciiCharactersXDec(string value)
     {
    		// Matches "&#65;" and "&amp;#65;". Leading zeros are part of the captured digits, so
    		// "&#0065;" still yields "A".
    		return Regex.Replace(
    			value,
    			@"&(amp;)?#(?<Value>0*[0-9]*);",
    			new MatchEvaluator(ReplaceASCIIDecimal)
    		);
     }

     public void Dispose()
     {
        Dispose(true);
        GC.SuppressFinalize(this);
     }

     /// <summary>
     /// No resources are held, so there is nothing to release for either value of disposing.
     /// </summary>
     protected virtual void Dispose(bool disposing)
     {
     }
}

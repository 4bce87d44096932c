/*
 * Pairs modified HTML with a dirty-word match count; the constructor stores both arguments
 * unchanged in public, writable fields.
 */
using System;

namespace Wellavio
{
    class TextFilterResult
    {
        public String ModifiedHtml;
        public int DirtyWordsMatchCount;

        public TextFilterResult(String modifiedHtml, int dirtyWordsMatchCount)
        {
            ModifiedHtml = modifiedHtml;
            DirtyWordsMatchCount = dirtyWordsMatchCount;
        }
    }
}

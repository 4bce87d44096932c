namespace Wellavio
{
    /// <summary>
    /// The content type that a mime replacement rule gives a response. Nothing in these files
    /// names its values.
    /// </summary>
    enum ResponseContentType
    {
    }
}

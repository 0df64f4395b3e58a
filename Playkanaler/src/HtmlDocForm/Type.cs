namespace HtmlDocForm
{
    /// <summary>
    /// Kind of a parsed item. StartTag comes first, so a tag that parse does not mark otherwise is
    /// a plain start tag.
    /// </summary>
    public enum Type
    {
        StartTag,
        EndTag,
        EndedStartTag,
        Declaration,
        Comment,
        TextContent
    }
}

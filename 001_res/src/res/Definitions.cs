/*
 * Enums classify resources by content and origin; UNDEFINED is zero, hence each enum's default.
 */
namespace Toolkit.Resources
{
    public enum ResourceType
    {
        UNDEFINED = 0,
        STYLE = 1,
        IMAGE = 2,
        SCRIPT = 3,
        XML = 4,
        XSL = 5
    }

    public enum SourceType
    {
        UNDEFINED = 0,
        FILE = 1,
        EMBEDDED = 2,
        INLINE = 3
    }
}

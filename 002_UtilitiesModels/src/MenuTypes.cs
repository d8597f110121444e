/*
 * Declares an enum with no named members, so its only ready-made value is default zero.
 */
namespace Utilities.Enums
{
    public enum MenuTypes
    {
    }
}

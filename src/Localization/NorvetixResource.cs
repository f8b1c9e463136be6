/*
 * Declares an empty class with no members in the localization namespace.
 */
namespace Zalvotia.Ics.Face.Norvetix.Localization;

public class NorvetixResource
{
}

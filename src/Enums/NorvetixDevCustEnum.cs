namespace Zalvotia.Ics.Face.Norvetix.Enums
{
    // The sync state of a person on a device.
    public enum NorvetixDevCustEnum
    {
        UnUpdate
    }
}

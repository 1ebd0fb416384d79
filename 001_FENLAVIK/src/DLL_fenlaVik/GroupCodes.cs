/*
 * Bundles a group's three property codes (category, type and type modifier). Only internal code
 * can create an instance or read the codes, and they cannot change after construction.
 */
namespace _fenlaVik
{
    public class GroupCodes
    {
        internal GroupCodes(CodeSequence PropertyCategoryCode, CodeSequence PropertyTypeCode, CodeSequence PropertyTypeModifierCode)
        {
            this.PropertyCategoryCode = PropertyCategoryCode;
            this.PropertyTypeCode = PropertyTypeCode;
            this.PropertyTypeModifierCode = PropertyTypeModifierCode;
        }

        internal CodeSequence PropertyCategoryCode { get; private set; }

        internal CodeSequence PropertyTypeCode { get; private set; }

        internal CodeSequence PropertyTypeModifierCode { get; private set; }
    }

}

/*
 * Holds a hardware version and product category and subcategory codes.
 */
namespace DradeLin.WELSATRACore
{
    public class HardWareStruct
    {
        public ushort HardVersion;
        public byte ProductCategory;
        public byte ProductSubCategory;
    };
}

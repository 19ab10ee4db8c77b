/*
 * Compares two values byte by byte when both are byte arrays: the same reference (both null
 * included) is equal, and differing lengths or any non-array value make them unequal.
 */
namespace PelsaLin.NRatings.RRDomain
{
    public static class EqualityComparer
    {
        public static bool BinaryEquals(object binaryValue1, object binaryValue2)
        {
            if (object.ReferenceEquals(binaryValue1, binaryValue2))
                return true;
            byte[] array1;
            byte[] array2;

            array1 = binaryValue1 as byte[];
            array2 = binaryValue2 as byte[];

            if (array1 != null && array2 != null)
            {
                if (array1.Length != array2.Length)
                {
                    return false;
                }
                for (int i = 0; i < array1.Length; i++)
                {
                    if (array1[i] != array2[i])
                    {
                        return false;
                    }
                }
                return true;
            }
            else
            {
                // Reached when either value is null or is not a byte array, so two equal objects
                // of another type still compare unequal.
                return false;
            }
        }
    }
}

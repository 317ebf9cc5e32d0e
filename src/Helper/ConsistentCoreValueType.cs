namespace torneTec.HostCoreServer.HWSystem.Plugin
{
    /// <summary>
    /// Specifies the allowed core type transformations and therefore the set of applicable modifiers.
    /// </summary>
    public enum ConsistentCoreValueType
    {
        ///<summary>
        /// No core value type.
        ///</summary>
        None = 0,
        ///<summary>
        /// Signed 32 bit integer value provided as ByteArray in RapidPro memory. This value is a of a singular value which has a singular range.
        ///</summary>
        CoreValueInt32ToByte = 1,
        ///<summary>
        /// Signed 32 bit integer value provided as ByteArray in RapidPro memory. This value is a vector (or single element vector) which has a singular range.
        /// @see CoreValueInt32ArrayToByteArray.
        ///</summary>
        CoreValueInt32ToByteArray = 2,
        ///<summary>
        /// Signed 32 bit integer value provided as ByteArray in RapidPro memory. This value is vector value which has a range for each element.
        /// @see CoreValueInt32ToByteArray.
        ///</summary>
        CoreValueInt32ArrayToByteArray = 3,
        ///<summary>
        /// Double(floating point number) value provided as ByteArray in RapidPro memory. This value is a singular value which has a singular range.
        ///</summary>
        CoreValueDoubleToByte = 4,
        ///<summary>
        /// Double(floating point number) value provided as ByteArray in RapidPro memory. This value is a vector (or single element vector) which has a singular range.
        /// @see CoreValueDoubleArrayToByteArray.
        ///</summary>
        CoreValueDoubleToByteArray = 5,
        ///<summary>
        /// Double(floating point number) value provided as ByteArray in RapidPro memory. This value is vector value which has a range for each element.
        /// @see CoreValueDoubleToByteArray.
        ///</summary>
        CoreValueDoubleArrayToByteArray = 6,
        ///<summary>
        /// String value provided as ByteArray in RapidPro memory. This value is a singular value, i.e. not a vector. 
        ///</summary>
        CoreValueStringToByte = 7,
        ///<summary>
        /// String value provided as ByteArray in RapidPro memory. This value is a vector (or single element vector) which has a singular range.
        /// @see CoreValueStringArrayToByteArray.
        ///</summary>
        CoreValueStringToByteArray = 8,
        ///<summary>
        /// String value provided as ByteArray in RapidPro memory. This value is vector value which has a range for each element.
        /// @see CoreValueStringToByteArray.
        ///</summary>
        /// <remarks>Result of ValueType will be this value. i.e. ValueType will be always array, because a vector containing signle string elements is a string arrray..</remarks>
        CoreValueStringArrayToByteArray = 9,
        ///<summary>
        /// Unsigned 64 bit integer value provided as ByteArray in RapidPro memory. This value is a singular value which has a range.
        ///</summary>
        CoreValueUInt64ToByte = 10,
        ///<summary>
        /// Unsigned 64 bit integer value provided as ByteArray in RapidPro memory. This value is a vector (or single element vector) which has a singular range.
        /// @see CoreValueUInt64ArrayToByteArray.
        ///</summary>
        CoreValueUInt64ToByteArray = 11,
        ///<summary>
        /// Unsigned 64 bit integer value provided as ByteArray in RapidPro memory. This value is vector value which has a range for each element.
        /// @see CoreValueUInt64ToByteArray.
        ///</summary>
        CoreValueUInt64ArrayToByteArray = 12,
        ///<summary>
        /// Boolean value provided as ByteArray in RapidPro memory. This value is a singular value which has a singular range.
        ///</summary>
        CoreValueBoolToByte = 13,
        ///<summary>
        /// Boolean value provided as ByteArray in RapidPro memory. This value is a vector (or single element vector) which has a singular range.
        /// @see CoreValueBoolArrayToByteArray.
        ///</summary>
        CoreValueBoolArrayToByteArray = 14,
    }

}

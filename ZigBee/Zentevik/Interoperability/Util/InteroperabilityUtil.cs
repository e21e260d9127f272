/*
 * Helpers for packet strings and byte data. They parse arrays of hex strings into numbers, turn
 * bytes into hex text and back, assemble integers from bytes in big- or little-endian order, copy
 * byte ranges, fill a fixed-width field of a character buffer, and compute single-bit masks.
 */
using System;



namespace Zentevik.Interoperability.Util
{
    public static class  InteroperabilityUtil
    {
	    /// <summary>
	    /// Each element is parsed as hex without a prefix, e.g. "1A2B" gives 0x1A2B; parsing errors
	    /// from UInt16.Parse propagate to the caller.
	    /// </summary>
	    public static UInt16[] StringArrayToUshortArray(string[] arr)
	    {
		    UInt16[] a = new UInt16[arr.Length];
		    for (byte i=0;i<arr.Length;i++)
		    {
			    a[i] = UInt16.Parse(arr[i], System.Globalization.NumberStyles.HexNumber);
		    }
		    return (a);
	    }

	    /// <summary>
	    /// Same as above for bytes, e.g. "FF" gives 255.
	    /// </summary>
	    public static Byte[] StringArrayToByteArray(string[] arr)
	    {
		    Byte[] a = new Byte[arr.Length];
		    for (byte i = 0; i < arr.Length; i++)
		    {
			    a[i] = Byte.Parse(arr[i], System.Globalization.NumberStyles.HexNumber);
		    }
		    return (a);
	    }
	    public static UInt64[] StringArrayToUlongArray(string[] arr)
	    {
		    UInt64[] a = new UInt64[arr.Length];
		    for (byte i = 0; i < arr.Length; i++)
		    {
			    a[i] = UInt64.Parse(arr[i], System.Globalization.NumberStyles.HexNumber);
		    }
		    return (a);
	    }
	    /// <summary>
	    /// Two lowercase digits per byte, e.g. {0x0A, 0xFF} gives "0aff"; an empty array gives "".
	    /// </summary>
	    public static string ByteArrayToHexString(Byte[] arr)
	    {
		    System.Text.StringBuilder sb = new System.Text.StringBuilder();
		    for (int i = 0; i < arr.Length; i++)
		    {
			    sb.AppendFormat("{0:x2}", arr[i]);
		    }
		    return sb.ToString();
	    }
	    /// <summary>
	    /// Reads the string as hex digit pairs, high digit first. For example, "1A" gives 1 * 16 +
	    /// 10 = 0x1A. An odd length returns null instead of an array.
	    /// </summary>
	    public static byte[] UnicodeStringToByteArray(string unicodeString) 
        {
		    if( unicodeString.Length%2 == 1) 
            {
			    return null;
		    }
		    byte[] byteArray = new byte[unicodeString.Length/2];
		    byte j = 0;

		    for(byte i = 0; i<unicodeString.Length;i+=2)
            {
			    byteArray[j] = Convert.ToByte((byte.Parse(unicodeString[i+1].ToString(), System.Globalization.NumberStyles.HexNumber)) + (byte.Parse(unicodeString[i].ToString(), System.Globalization.NumberStyles.HexNumber))*16);
			    j++;
		    }

		    return byteArray;
	    }

	    /// <summary>
	    /// Fills the unicodeLength characters starting at startIndex, changing the buffer in place
	    /// and also returning it. "*" fills the span with '*'; any other value zero-fills it and
	    /// then writes the digit pairs in reverse pair order. For example, "1234" at index 0
	    /// becomes "3412", and "123" becomes "0312", because the last lone digit is padded with a
	    /// leading '0'.
	    /// </summary>
	    public static char[] DontCareField(char[] packetString, byte startIndex, byte unicodeLength, string field) 
        {
		    char wildCard = '*';
		    byte maxValue = (byte)(startIndex + (unicodeLength - 1));
		    if(field == wildCard.ToString()){
			    for(byte i = startIndex; i <= maxValue; i++){
				    packetString[i] = wildCard;
			    }
		    }else{
			    for (byte i = startIndex; i <= maxValue; i++){
				    packetString[i] = '0';
			    }
			    byte currentIndex;

			    char[] tempArray = field.ToCharArray();

			    for (byte i = 0; i < field.Length; i += 2) 
                {
				    currentIndex = (byte)((field.Length+1)/2*2-2-i+startIndex); //invert the message, because of little endian
				    if (i + 1 < field.Length) {
					    packetString[currentIndex++] = tempArray [i];
					    packetString[currentIndex++] = tempArray [i + 1];
				    } else {
					    packetString[currentIndex++] = '0';
					    packetString[currentIndex++] = tempArray [i];
				    }
			    }
		    }
		    return packetString;
	    }

	    /// <summary>
	    /// data[startIndex] is the least significant byte, e.g. {0x34, 0x12} with size 2 gives
	    /// 0x1234.
	    /// </summary>
	    public static UInt64 LittleEndianToUlong(byte[] data, byte startIndex, byte size)
        {
		    UInt64 returnValue = 0;
		    for(byte i = startIndex; i < startIndex+size; i ++){
			    returnValue += ((UInt64)data[i] << (8*(i - startIndex)));
		    }
		    return returnValue;
	    }

	    /// <summary>
	    /// Arguments run from most to least significant byte, i.e. big-endian order.
	    /// </summary>
	    public static UInt64 EightBytesToUlong(byte highest, byte second, byte third, byte fourth, byte fifth, byte sixth, byte seventh, byte lowest) 
        {
			    UInt64 returnValue = lowest;
			    returnValue += (UInt64)seventh << 8;
			    returnValue += (UInt64)sixth << 16;
			    returnValue += (UInt64)fifth << 24;
			    returnValue += (UInt64)fourth << 32;
			    returnValue += (UInt64)third << 40;
			    returnValue += (UInt64)second << 48;
			    returnValue += (UInt64)highest << 56;
			    return returnValue;
	    }

	    public static UInt16 TwobytesToUshort(byte high, byte low)
        {

		    UInt16 returnValue = low;
		    // (0x12, 0x34) gives 0x1234.
		    returnValue += (UInt16)(high << 8);

		    return returnValue;
	    }

	    public static UInt32 FourBytesToUint32(byte highest, byte high, byte low, byte lowest) 
        {
		    UInt32 returnValue = lowest;
		    returnValue += (UInt32)low << 8;
		    returnValue += (UInt32)high << 16;
		    returnValue += (UInt32)highest << 24;

		    return returnValue;
	    }

	    /// <summary>
	    /// Copies length bytes from from[fromStartpos] onward into the start of to, and returns the
	    /// same array that was passed in.
	    /// </summary>
	    public static byte[] byteArrayToByteArray(byte[] from,byte fromStartpos, byte[] to,int  length)
        {
		    byte[] toArray = to;	
		    for (byte i = 0;i<length;i++)
            {
			    toArray[i] = from[i+fromStartpos];
		    }
		    return toArray;
	    }

	    public static UInt64 bitvalue(byte bit) 
        {

		    // Returns 1 << bit for bits 0 to 63, e.g. bit 3 gives 8, and 0 for any bit above 63.
		    if (bit > 63) {
			    return 0;
		    }
		    if (bit == 0) {
			    return 1;
		    }

		    return (UInt64)1 << bit;

	    }

    }

}

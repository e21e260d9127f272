/*
 * Tests the Address type, the Payload writer and reader, and the InteroperabilityUtil conversions.
 * Address cases check that text from Parse prints back unchanged, and that equality and hashing
 * depend on both mode and value. They also list which strings and constructor arguments throw
 * InvalidAddressException. Payload cases write a fixed sequence of values, compare the hex text
 * byte for byte, then read the same sequence back in the same order, ending with the reads that
 * run past the end.
 */
using System;
using System.Collections.Generic;
using ZigBee;
using Xunit;
using Zentevik.Interoperability.Util;

namespace ZigBee.Tests
{
    public class AddressAndPayloadTests
    {
        /// <summary>
        /// Each case is in the form ToString writes: a mode letter, an optional =value and an
        /// optional .endpoint suffix, so printing the parsed address gives the same text back.
        /// </summary>
        [Theory]
        [InlineData("S=0x1234")]
        [InlineData("S=0x1234.3")]
        [InlineData("L=01:02:03:04:05:06:07:08")]
        [InlineData("L=01:02:03:04:05:06:07:08.1")]
        [InlineData("G=0x0010")]
        [InlineData("B")]
        [InlineData("B.5")]
        [InlineData("B=0xFFFD.1")]
        [InlineData("O")]
        [InlineData("O.4")]
        [InlineData("N")]
        public void AddressParsesWhatItWrites(string text)
        {
            Address address = Address.Parse(text);

            Assert.Equal(text, address.ToString());
            // Checks the == operator, not only Equals, on an address parsed from its own printed
            // text.
            Assert.True(address == Address.Parse(address.ToString()));
        }

        [Fact]
        public void AddressesByModeAndEquality()
        {
            // Equals compares both the value and the endpoint; the colon-separated bytes in the
            // text are most significant first, matching the literal 0x0102030405060708.
            Assert.Equal(Address.Long(0x0102030405060708, 1), Address.Parse("L=01:02:03:04:05:06:07:08.1"));
            Assert.Equal((byte?)4, Address.Parse("O.4").Endpoint);
            // The mode overload takes the value without the letter and '=': short and group values
            // keep the 0x prefix, while a long value is sixteen hex digits without colons.
            Assert.Equal(Address.Short(0x1234), Address.Parse(AddressingMode.Short, "0x1234"));
            Assert.Equal(Address.Long(0x0102030405060708), Address.Parse(AddressingMode.Long, "0102030405060708"));
            Assert.Equal(Address.Group(0x0010), Address.Parse(AddressingMode.Group, "0x0010"));
            Assert.Equal(Address.Local(), Address.Parse(AddressingMode.Local, "O"));
            Assert.True(Address.Local().Equals(Address.Local()));
            Assert.True(Address.Parse("O") == Address.Local());
            // Mode is part of identity: the same number as a short and as a group address is
            // unequal.
            Assert.False(Address.Short(0x1234) == Address.Group(0x1234));
            Assert.False(Address.Short(0x1234) == Address.Short(0x1235));
            Assert.False(Address.Local() == Address.Broadcast());
            // These HashSet lookups succeed only if GetHashCode agrees with Equals for separately
            // built addresses.
            Assert.Contains(Address.Parse("S=0x1234"), new HashSet<Address> { Address.Short(0x1234), Address.Local() });
            Assert.Contains(Address.Parse("O"), new HashSet<Address> { Address.Local() });
        }

        [Fact]
        public void MalformedAddresses()
        {
            // Rejected forms, in order: empty text, an unknown mode letter, a short value without
            // 0x, five hex digits, a long value of three bytes, trailing non-hex characters, two
            // endpoints, two '=' signs, and a value after N.
            foreach (string text in new[] { "", "X=0x1234", "S=1234", "S=0x12345", "L=01:02:03", "L=0102030405060708ZZ", "S=0x1234.1.2", "G=0x0001=2", "N=0x0001" })
            {
                Assert.Throws<InvalidAddressException>(() => Address.Parse(text));
            }
            // A group address cannot carry an endpoint, though the endpoint form is accepted for
            // short, long, broadcast and local addresses.
            Assert.Throws<InvalidAddressException>(() => Address.Group(0x0001, 1));
            // 0x10000 needs 17 bits and is rejected for a short address, like the five-digit text
            // above.
            Assert.Throws<InvalidAddressException>(() => new Address(AddressingMode.Short, 0x10000));
            // A local address has no target value, so reading Target throws instead of returning a
            // default.
            Assert.Throws<InvalidAddressException>(() => Address.Local().Target);
        }

        [Fact]
        public void PayloadReaderAndWriter()
        {
            Payload payload = new Payload();
            PayloadWriter writer = new PayloadWriter(payload);
            writer.AddUInt8(0x01);
            writer.AddInt8(-2);
            writer.AddUInt16(0x0304);
            writer.AddInt16(-3);
            writer.AddUInt32(0x05060708);
            writer.AddUInt64(0x090A0B0C0D0E0F10);
            // The key's sixteen bytes are written in array order, while the integers go least
            // significant byte first.
            writer.AddNetworkKey(new NetworkKey(new byte[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16 }));
            writer.AddString("Hi");
            writer.AddUInt8(0xEE);
            // Trace: 01, FE for -2, 0403 for 0x0304, FDFF for -3, 08070605, 100F0E0D0C0B0A09, the
            // key bytes 01 to 10, 4869 for the two characters with no length prefix, then EE.
            Assert.Equal("01FE0403FDFF08070605100F0E0D0C0B0A090102030405060708090A0B0C0D0E0F104869EE", payload.ToString());

            PayloadReader reader = new PayloadReader(new Payload(payload.ToString()));
            Assert.Equal(0x01, reader.GetUInt8());
            Assert.Equal(-2, reader.GetInt8());
            Assert.Equal(0x0304, reader.GetUInt16());
            Assert.Equal(-3, reader.GetInt16());
            Assert.Equal(0x05060708u, reader.GetUInt32());
            Assert.Equal(0x090A0B0C0D0E0F10ul, reader.GetUInt64());
            NetworkKey key = reader.GetNetworkKey();
            Assert.Equal("01:02:03:04:05:06:07:08:09:0A:0B:0C:0D:0E:0F:10", key.ToString());
            Assert.Equal(new NetworkKey(new byte[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16 }), key);
            Assert.NotEqual(new NetworkKey(), key);
            // GetString needs the length from the caller because AddString wrote none.
            Assert.Equal("Hi", reader.GetString(2));
            // CopyRemaining returns the unread bytes without advancing, since the next GetUInt8
            // still reads EE.
            Assert.Equal("EE", reader.CopyRemaining().ToString());
            Assert.Equal(0xEE, reader.GetUInt8());
            Assert.True(reader.EndOfPayload);
            Assert.Throws<EndOfPayloadException>(() => reader.GetUInt8());
        }

        [Fact]
        public void ReadingPastTheEnd()
        {
            // Each multi-byte read throws when fewer bytes remain than its width, rather than
            // returning a partial value.
            Assert.Throws<EndOfPayloadException>(() => new PayloadReader(new Payload("01")).GetUInt16());
            Assert.Throws<EndOfPayloadException>(() => new PayloadReader(new Payload("010203")).GetUInt32());
            Assert.Throws<EndOfPayloadException>(() => new PayloadReader(new Payload("01020304050607")).GetUInt64());
            Assert.Throws<EndOfPayloadException>(() => new PayloadReader(new Payload("0102")).GetNetworkKey());
            Assert.Throws<EndOfPayloadException>(() => new PayloadReader(new Payload("41")).GetString(2));
            // Three hex digits cannot form whole bytes, so the Payload constructor rejects them.
            Assert.Throws<ArgumentException>(() => new Payload("ABC"));
        }

        [Fact]
        public void InteroperabilityConversions()
        {
            Payload written = new Payload();
            new PayloadWriter(written).AddUInt64(0x0102030405060708);
            // Bytes from PayloadWriter decode with LittleEndianToUlong, so both use
            // least-significant-first order.
            Assert.Equal(0x0102030405060708ul, InteroperabilityUtil.LittleEndianToUlong(written.ToArray(), 0, 8));
            // Reads two bytes from index 1, 0x02 then 0x03, giving 0x0302.
            Assert.Equal(0x0302ul, InteroperabilityUtil.LittleEndianToUlong(new byte[] { 0xFF, 0x02, 0x03 }, 1, 2));

            // These helpers take their bytes most significant first, the reverse of the
            // little-endian reader.
            Assert.Equal(0x0102030405060708ul, InteroperabilityUtil.EightBytesToUlong(1, 2, 3, 4, 5, 6, 7, 8));
            Assert.Equal((ushort)0x0102, InteroperabilityUtil.TwobytesToUshort(1, 2));
            Assert.Equal(0x01020304u, InteroperabilityUtil.FourBytesToUint32(1, 2, 3, 4));
            // ByteArrayToHexString writes lowercase digits without separators;
            // UnicodeStringToByteArray accepts uppercase and returns null for odd-length text.
            Assert.Equal("0aff", InteroperabilityUtil.ByteArrayToHexString(new byte[] { 0x0A, 0xFF }));
            Assert.Equal(new byte[] { 0x0A, 0xFF }, InteroperabilityUtil.UnicodeStringToByteArray("0AFF"));
            Assert.Null(InteroperabilityUtil.UnicodeStringToByteArray("0AF"));
            Assert.Equal(new ushort[] { 0x1234, 0x00FF }, InteroperabilityUtil.StringArrayToUshortArray(new[] { "1234", "FF" }));
            Assert.Equal(new byte[] { 0x12, 0xFF }, InteroperabilityUtil.StringArrayToByteArray(new[] { "12", "FF" }));
            Assert.Equal(new ulong[] { 0x0102030405060708 }, InteroperabilityUtil.StringArrayToUlongArray(new[] { "0102030405060708" }));
            // Copies two bytes starting at source index 2, giving 3 and 4.
            Assert.Equal(new byte[] { 3, 4 }, InteroperabilityUtil.byteArrayToByteArray(new byte[] { 1, 2, 3, 4 }, 2, new byte[2], 2));
            // The value fills a four-character field at index 0 with its two-character pairs
            // swapped, "1234" becoming "3412"; characters outside the field are kept.
            Assert.Equal("3412**", new string(InteroperabilityUtil.DontCareField("0000**".ToCharArray(), 0, 4, "1234")));
            // A three-digit value in a four-character field at index 1 becomes "0312".
            Assert.Equal("*0312*", new string(InteroperabilityUtil.DontCareField("******".ToCharArray(), 1, 4, "123")));
            // A value of "*" fills the whole four-character field from index 2 with '*'.
            Assert.Equal("00****", new string(InteroperabilityUtil.DontCareField("000000".ToCharArray(), 2, 4, "*")));

            Assert.Equal(1ul, InteroperabilityUtil.bitvalue(0));
            Assert.Equal(0x8000000000000000ul, InteroperabilityUtil.bitvalue(63));
            // bitvalue(64) is 0, whereas 1ul << 64 in C# gives 1 because the shift count is masked
            // to six bits.
            Assert.Equal(0ul, InteroperabilityUtil.bitvalue(64));
        }
    }
}

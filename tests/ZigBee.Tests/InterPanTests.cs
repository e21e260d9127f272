/*
 * Round-trips each inter-PAN command through its written header and payload and back through
 * InterPanFactory, and checks the failures for a wrong frame control byte, a truncated payload and
 * a command of another kind. Write puts the header before the payload in one buffer, because the
 * generic InterPanCommand constructor reads the header first from the same reader.
 */
using System;
using ZigBee;
using ZigBee.InterPan;
using Xunit;

namespace ZigBee.Tests
{
    public class InterPanTests
    {
        // Writes header and payload into one payload and reads it back as a receiver does.
        static Payload Write(InterPanCommand sent)
        {
            Payload payload = new Payload();
            PayloadWriter writer = new PayloadWriter(payload);
            sent.WriteHeaderToPayload(writer);
            sent.WriteToPayload(writer);
            return payload;
        }

        static T RoundTrip<T>(T sent) where T : InterPanCommand
        {
            // The generic constructor reads the header and the factory picks the typed class from
            // it, so equality with the sent command covers every field.
            InterPanCommand parsed = new InterPanFactory().NewUsing(new InterPanCommand(new PayloadReader(Write(sent))));
            Assert.IsType<T>(parsed);
            Assert.Equal(sent, parsed);
            return (T)parsed;
        }

        [Fact]
        public void InterPanCommandsComeBackFromTheFactory()
        {
            ClsnInfo clsn = new ClsnInfo(FactoryState.FactoryNew, AddressAssignmentCapable.Capable, TouchLinkInitiator.Yes, TouchLinkTimeWindow.Normal, ButtonLinkInitiator.No);
            ZigBeeInfo zigBee = new ZigBeeInfo(LogicalType.Router, RxOnWhenIdle.Yes);
            // Nested ZigBeeInfo and ClsnInfo flag values must survive the round trip, not only the
            // top-level fields.
            ScanRequest scan = RoundTrip(new ScanRequest(1, 0x12345678, zigBee, clsn));
            Assert.Equal(LogicalType.Router, scan.ZigBeeInfo.LogicalType);
            Assert.Equal(AddressAssignmentCapable.Capable, scan.ClsnInfo.AddressAssignmentCapable);

            ScanResponse response = RoundTrip(new ScanResponse(1, 0x12345678, 3, zigBee, new ClsnInfo(FactoryState.NonFactoryNew, AddressAssignmentCapable.NonCapable, ButtonLinkResponse.Yes),
                0x0012, 0x0A0B0C0D, 0x1122334455667788, 1, 15, 0x1A2B, 0x0001, 1, 0, 1, 0x0104, 0x0101, 2, 0));
            Assert.Equal(0x1122334455667788ul, response.ExtendedPanId);

            RoundTrip(new DeviceInfoRequest(0x12345678, 0, 2));
            // Both entries share one 64-bit address and differ in the other fields, so the list
            // order is checked through the second entry's deviceId.
            DeviceInfoResponse info = RoundTrip(new DeviceInfoResponse(0x12345678, 2, 0, new[] {
                new DeviceInfoEntry(0x0102030405060708, 1, 0x0104, 0x0101, 0), new DeviceInfoEntry(0x0102030405060708, 2, 0x0104, 0x0102, 1) }, 2));
            Assert.Equal(0x0102, info.DeviceInfoList[1].deviceId);

            NetworkJoinRouterRequest join = RoundTrip(new NetworkJoinRouterRequest(3, 0x12345678, 0x1122334455667788, 4, new NetworkKey(new byte[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16 }),
                1, 15, 0x1A2B, 0x0002, 0x0001, 0x0010, 0x0100, 0x0200, 0x0011, 0x0020));
            // The key given to the constructor comes back unchanged through EncyptedNetworkKey.
            Assert.Equal(new NetworkKey(new byte[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16 }), join.EncyptedNetworkKey);
            Assert.Equal(0x00, RoundTrip(new NetworkJoinRouterResponse(3, 0x12345678, 0x00)).Status);
        }

        [Fact]
        public void HeaderAndErrorPaths()
        {
            // The frame control that is written is the one the reader takes
            Assert.Equal("110742", Write(new InterPanCommand(7, 0x42)).ToString());
            // The header written for 7 and 0x42 is the three bytes 11 07 42; followed by AB, it
            // matches no typed class, so the factory returns a plain InterPanCommand keeping AB as
            // its Payload.
            InterPanCommand unknown = new InterPanFactory().NewUsing(new InterPanCommand(new PayloadReader(new Payload("110742AB"))));
            Assert.Equal(typeof(InterPanCommand), unknown.GetType());
            Assert.Equal("AB", unknown.Payload.ToString());

            // A wrong frame control or a truncated payload
            Assert.Throws<MalformedCommandException>(() => new InterPanCommand(new PayloadReader(new Payload("000102"))));
            // Dropping the last byte leaves the typed constructor short of a field, which surfaces
            // as MalformedCommandException.
            Payload truncated = Write(new NetworkJoinRouterResponse(3, 0x12345678, 0x00));
            truncated.RemoveAt(truncated.Count - 1);
            Assert.Throws<MalformedCommandException>(() => new NetworkJoinRouterResponse(new InterPanCommand(new PayloadReader(truncated))));
            // A header cut after its first byte throws EndOfPayloadException, not
            // MalformedCommandException.
            Assert.Throws<EndOfPayloadException>(() => new InterPanCommand(new PayloadReader(new Payload("11"))));

            // A command of another kind
            InterPanCommand request = new InterPanCommand(new PayloadReader(Write(new DeviceInfoRequest(0x12345678, 0, 2))));
            // Typed constructors throw MatchHeaderException for a command of another kind, while
            // As returns null for the same mismatch.
            Assert.Throws<MatchHeaderException>(() => new ScanRequest(request));
            Assert.Null(InterPanCommand.As<DeviceInfoResponse>(request));
        }
    }
}

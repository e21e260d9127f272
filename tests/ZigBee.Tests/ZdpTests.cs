/*
 * Round-trip tests for ZigBee Device Profile commands: each typed command is written into a
 * payload with its header, read back through the cluster id and a payload reader, and rebuilt as
 * the same type or through the factory. The rebuilt command must equal the sent one in value and
 * text form. Other tests cover status-only responses, truncated payloads, commands from another
 * cluster, and response templates built with null fields that match received responses.
 */
using System;
using System.Collections.Generic;
using ZigBee;
using ZigBee.Zcl;
using ZigBee.Zdp;
using ZigBee.Zdp.Binding;
using ZigBee.Zdp.NetworkManagement;
using ZigBee.Zdp.ServiceDiscovery;
using Xunit;

namespace ZigBee.Tests
{
    public class ZdpTests
    {
        // Writes header and payload as a sender does and hands them back as a receiver sees them.
        static ZdpCommand Receive(ZdpCommand sent)
        {
            Payload payload = new Payload();
            PayloadWriter writer = new PayloadWriter(payload);
            sent.WriteHeaderToPayload(writer);
            sent.WriteToPayload(writer);
            // The cluster id is passed alongside the reader, so the rebuilt plain command carries
            // the same cluster as the sent one.
            return new ZdpCommand(sent.ClusterId, new PayloadReader(payload));
        }

        /// <summary>
        /// Relies on every tested type having a public constructor that takes a plain ZdpCommand;
        /// without one, CreateInstance throws.
        /// </summary>
        static T RoundTrip<T>(T sent) where T : ZdpCommand
        {
            T parsed = (T)Activator.CreateInstance(typeof(T), Receive(sent));
            Assert.Equal(sent, parsed);
            // Checks that the text form survives the round trip as well as value equality.
            Assert.Equal(sent.ToString(), parsed.ToString());
            return parsed;
        }

        /// <summary>
        /// Shared neighbor entry used by the LQI tests and the factory data, so its field values
        /// are asserted in one place.
        /// </summary>
        static readonly NeighborTableListRecord Neighbor = new NeighborTableListRecord
        {
            extendedPanId = 0x1122334455667788, extendedAddress = 0x0102030405060708, networkAddress = 0x1234,
            deviceType = NeighborDeviceType.Router, rxOnWhenIdle = NeighborRxOnWhenIdle.Yes, relationship = NeighborRelationship.Sibling,
            permitJoining = NeighborPermitJoining.No, depth = 2, lqi = 200
        };

        [Fact]
        public void Binding()
        {
            BindReq bind = RoundTrip(new BindReq(0x0102030405060708, 1, 0x0006, Address.Long(0x1112131415161718, 2), 1));
            Assert.Equal(Address.Long(0x1112131415161718, 2), bind.DestinationAddress);
            // A group destination must also survive the round trip, not only a long address with
            // an endpoint.
            Assert.Equal(Address.Group(0x0010), RoundTrip(new BindReq(0x0102030405060708, 1, 0x0006, Address.Group(0x0010), 1)).DestinationAddress);
            UnbindReq unbind = RoundTrip(new UnbindReq(0x0102030405060708, 1, 0x0008, Address.Group(0x0020), 2));
            Assert.Equal(Address.Group(0x0020), unbind.DestinationAddress);
            RoundTrip(new UnbindReq(0x0102030405060708, 1, 0x0008, Address.Long(0x1112131415161718, 3), 2));
            Assert.Equal(ZdpStatus.Success, RoundTrip(new BindResp(ZdpStatus.Success, 1)).Status);
            Assert.Equal(ZdpStatus.NoEntry, RoundTrip(new UnbindResp(ZdpStatus.NoEntry, 2)).Status);
        }

        [Fact]
        public void NetworkManagement()
        {
            RoundTrip(new MgmtLqiReq(0, 3));
            MgmtLqiResp lqi = RoundTrip(new MgmtLqiResp(ZdpStatus.Success, 1, 0, new[] { Neighbor }, 3));
            NeighborTableListRecord record = lqi.NeighborTableList[0];
            // The expected values carry ul and byte suffixes and casts because boxed values of
            // different numeric types are not equal, so a plain 2 would fail against a byte field.
            Assert.Equal(new object[] { 0x1122334455667788ul, 0x0102030405060708ul, NeighborDeviceType.Router, NeighborRxOnWhenIdle.Yes, NeighborRelationship.Sibling, NeighborPermitJoining.No, (byte)2, (byte)200 },
                new object[] { record.extendedPanId, record.extendedAddress, record.deviceType, record.rxOnWhenIdle, record.relationship, record.permitJoining, record.depth, record.lqi });

            RoundTrip(new MgmtBindReq(0, 4));
            MgmtBindResp bindings = RoundTrip(new MgmtBindResp(ZdpStatus.Success, 2, 0, new[] {
                new BindingTableListRecord(0x0102030405060708, 1, 0x0006, Address.Long(0x1112131415161718, 2)),
                new BindingTableListRecord(0x0102030405060708, 1, 0x0008, Address.Group(0x0010)) }, 4));
            // The second record checks that a group destination in a binding table entry keeps its
            // group form after parsing.
            Assert.Equal(Address.Group(0x0010), bindings.BindingTableList[1].dstAddress);
        }

        /// <summary>
        /// Supplies one instance of each command type the factory is expected to recognise,
        /// including a status-only management bind response.
        /// </summary>
        public static IEnumerable<object[]> FactoryCommands()
        {
            yield return new object[] { new BindReq(0x0102030405060708, 1, 0x0006, Address.Group(0x0010), 1) };
            yield return new object[] { new BindResp(ZdpStatus.Success, 1) };
            yield return new object[] { new UnbindReq(0x0102030405060708, 1, 0x0006, Address.Group(0x0010), 1) };
            yield return new object[] { new UnbindResp(ZdpStatus.Success, 1) };
            yield return new object[] { new MgmtLqiReq(0, 1) };
            yield return new object[] { new MgmtLqiResp(ZdpStatus.Success, 1, 0, new[] { Neighbor }, 1) };
            yield return new object[] { new MgmtBindReq(0, 1) };
            yield return new object[] { new MgmtBindResp(ZdpStatus.NotSupported, 1) };
        }

        [Theory]
        [MemberData(nameof(FactoryCommands))]
        public void FactoryGivesTheTypedCommand(ZdpCommand sent)
        {
            // The factory is handed only the plain received command, so it has to choose the
            // concrete type from the cluster id.
            ZdpCommand parsed = new ZdpFactory().NewUsing(Receive(sent));

            // IsType needs the exact type, so a base or sibling class would fail even if Equals
            // matched.
            Assert.IsType(sent.GetType(), parsed);
            Assert.Equal(sent, parsed);
        }

        [Fact]
        public void FactoryGivesAPlainCommandForAnUnknownOne()
        {
            // An unrecognised cluster yields a plain ZdpCommand: the first byte is taken as the
            // sequence number and the remaining bytes stay unparsed in the payload.
            ZdpCommand parsed = new ZdpFactory().NewUsing(new ZdpCommand(0x0013, new PayloadReader(new Payload("0734120102030405060708"))));

            Assert.Equal(typeof(ZdpCommand), parsed.GetType());
            Assert.Equal(7, parsed.SequenceNumber);
            Assert.Equal("34120102030405060708", parsed.Payload.ToString());
        }

        [Fact]
        public void ServiceDiscovery()
        {
            Assert.Equal(0x1234, RoundTrip(new NwkAddrResp(ZdpStatus.Success, 0x0102030405060708, 0x1234, 5)).NwkAddress);
            RoundTrip(new NwkAddrReq(0x0102030405060708, 0, 0, 5));
            Assert.Equal(0x0102030405060708ul, RoundTrip(new IeeeAddrResp(ZdpStatus.Success, 0x0102030405060708, 0x1234, 5)).IeeeAddress);
            RoundTrip(new IeeeAddrReq(0x1234, 0, 0, 5));

            NodeDescriptor node = new NodeDescriptor { logicalType = 1, frequencyBand = 8, macCapabilityFlags = 0x8E, manufacturerCode = 0x100B, maximumBufferSize = 80,
                maxmimumIncomingTransferSize = 160, serverMask = 0x0040, maximumOutgoingTransferSize = 160 };
            Assert.Equal(node, RoundTrip(new NodeDescResp(ZdpStatus.Success, 0x1234, node, 5)).NodeDescriptor);
            RoundTrip(new NodeDescReq(0x1234, 5));

            PowerDescriptor power = new PowerDescriptor { currentPowerMode = 0, availablePowerSources = 1, currentPowerSource = 1, currentPowerSourceLevel = 0x0C };
            Assert.Equal(power, RoundTrip(new PowerDescResp(ZdpStatus.Success, 0x1234, power, 5)).PowerDescriptor);
            RoundTrip(new PowerDescReq(0x1234, 5));

            SimpleDescriptor simple = new SimpleDescriptor { endpoint = 1, appProfileId = 0x0104, appDeviceId = 0x0101, appDeviceVersion = 1,
                appInputClusterList = new List<ZclClusterId> { ZclClusterId.Basic, ZclClusterId.OnOff }, appOutputClusterList = new List<ZclClusterId> { ZclClusterId.Groups } };
            SimpleDescriptor parsedSimple = RoundTrip(new SimpleDescResp(ZdpStatus.Success, 0x1234, simple, 5)).SimpleDescriptor;
            // The cluster lists are also compared element by element, in addition to the equality
            // check inside RoundTrip.
            Assert.Equal(simple.appInputClusterList, parsedSimple.appInputClusterList);
            Assert.Equal(simple.appOutputClusterList, parsedSimple.appOutputClusterList);
            RoundTrip(new SimpleDescReq(0x1234, 1, 5));

            Assert.Equal(new byte[] { 1, 2, 242 }, RoundTrip(new ActiveEndpointResp(ZdpStatus.Success, 0x1234, new byte[] { 1, 2, 242 }, 5)).ActiveEndpointList);
            RoundTrip(new ActiveEndpointReq(0x1234, 5));

            Assert.Equal(new byte[] { 1, 3 }, RoundTrip(new MatchDescResp(ZdpStatus.Success, 0x1234, new byte[] { 1, 3 }, 5)).MatchList);
            RoundTrip(new MatchDescReq(0xFFFD, 0x0104, new ushort[] { 0x0006 }, new ushort[] { 0x0008 }, 5));
            // Overload without an output cluster list.
            RoundTrip(new MatchDescReq(0xFFFD, 0x0104, new ushort[] { 0x0006 }, 5));
            // A failure status produces a short payload: the status, the address, and no match
            // entries.
            Assert.Equal("81341200", Receive(new MatchDescResp(ZdpStatus.DeviceNotFound, 0x1234, 5)).Payload.ToString());
        }

        [Fact]
        public void ErrorPathsAndStatusForms()
        {
            // NotSupported responses carry the status alone
            Assert.Equal("84", Receive(new MgmtLqiResp(ZdpStatus.NotSupported, null, null, 7)).Payload.ToString());
            // Parsing must accept this status-only form without reading the absent list fields.
            Assert.Equal(ZdpStatus.NotSupported, RoundTrip(new MgmtLqiResp(ZdpStatus.NotSupported, null, null, 7)).Status);
            Assert.Equal(ZdpStatus.NotSupported, RoundTrip(new MgmtBindResp(ZdpStatus.NotSupported, 7)).Status);
            // A success with zero counts still writes every count field, here as four zero bytes.
            Assert.Equal("00000000", Receive(new MgmtBindResp(ZdpStatus.Success, 0, 0, 7)).Payload.ToString());

            // A truncated payload
            ZdpCommand lqi = Receive(new MgmtLqiResp(ZdpStatus.Success, 1, 0, new[] { Neighbor }, 3));
            // Dropping the last byte cuts the final neighbor record short, so parsing must fail
            // with a malformed-command error instead of returning partial data.
            lqi.Payload.RemoveAt(lqi.Payload.Count - 1);
            Assert.Throws<MalformedCommandException>(() => new MgmtLqiResp(lqi));
            // These bytes are too few for a complete bind request, so the constructor throws.
            Assert.Throws<MalformedCommandException>(() => new BindReq(new ZdpCommand(BindReq.CLUSTER_ID, new PayloadReader(new Payload("0108070605040302")))));

            // A command of another cluster, and Bind_rsp on its own cluster 0x8021
            ZdpCommand bindResponse = new ZdpCommand(0x8021, new PayloadReader(new Payload("4400")));
            // BindResp is built directly from a plain command on its own cluster, and the factory
            // chooses the same type.
            Assert.Equal(ZdpStatus.Success, new BindResp(bindResponse).Status);
            Assert.IsType<BindResp>(new ZdpFactory().NewUsing(bindResponse));
            // Building a typed command from another cluster throws a header mismatch, unlike the
            // malformed case above.
            Assert.Throws<MatchHeaderException>(() => new MgmtLqiResp(bindResponse));
            // As returns null rather than throwing when the cluster does not fit the requested
            // type.
            Assert.Null(ZdpCommand.As<UnbindResp>(bindResponse));

            // A request template matches the received response it asks for
            Assert.True(new MgmtBindResp(null, null).Equals(Receive(new MgmtBindResp(ZdpStatus.NotSupported, 7))));
            // A non-null field must agree: the IEEE address differs here, so the template does not
            // match, while the same address in the next line does.
            Assert.False(new NwkAddrResp(null, 0x0102030405060708, null, null).Equals(Receive(new NwkAddrResp(ZdpStatus.Success, 0x0807060504030201, 0x1234, 5))));
            Assert.True(new NwkAddrResp(null, 0x0102030405060708, null, null).Equals(Receive(new NwkAddrResp(ZdpStatus.Success, 0x0102030405060708, 0x1234, 5))));
        }
    }
}

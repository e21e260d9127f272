/*
 * Tests the ZCL foundation commands (read, write and report attributes, and default responses)
 * together with ZclFactory's mapping from a generic ZclCommand to its typed class. Hex payloads
 * written by hand and fed through Received check the exact attribute record layout and the
 * rejection of truncated or misordered records. A reflection-driven theory finds each ZclAttribute
 * subclass with a single value constructor. It writes one sample value through WriteAttributes and
 * checks that the data type, value, id and cluster come back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ZigBee;
using ZigBee.Zcl;
using ZigBee.Zcl.AreaAssignmentCluster;
using ZigBee.Zcl.BasicCluster;
using ZigBee.Zcl.BlinkCluster;
using ZigBee.Zcl.CommissioningCluster;
using ZigBee.Zcl.Foundation;
using ZigBee.Zcl.GroupsCluster;
using ZigBee.Zcl.IdentifyCluster;
using ZigBee.Zcl.MonitorConfigurationCluster;
using ZigBee.Zcl.ScenesCluster;
using Xunit;
using static ZigBee.Tests.ZclClusterTests;

namespace ZigBee.Tests
{
    public class ZclFoundationTests
    {
        // A received command with the header of the command given and the payload bytes given
        static ZclCommand Received(ZclCommand like, string payload)
        {
            // Keeps the header of like but takes the payload from hex text, so hand-built bytes
            // reach a typed constructor whose header check passes.
            return new ZclCommand(like.ClusterId, like.FrameType, like.Direction, like.DisableDefaultResponse,
                like.ManufacturerCode, like.SequenceNumber, like.CommandId, new PayloadReader(new Payload(payload)));
        }

        /// <summary>
        /// Only its header is used; each test supplies its own payload through Received.
        /// </summary>
        static readonly ReadAttributesResponse ReadResponse = new ReadAttributesResponse(1, new ZclAttribute[] { new ZclVersionAttribute() });

        [Fact]
        public void ReadAttributesRequestAndResponse()
        {
            ReadAttributes request = new ReadAttributes(3, new ZclAttribute[] { new ZclVersionAttribute(), new HardwareVersionAttribute(), new ModelIdentifierAttribute() });
            ZclCommand receivedRequest = Receive(request);
            // A read request holds only each attribute's two-byte little-endian id, in the order
            // given.
            Assert.Equal("000003000500", receivedRequest.Payload.ToString());
            Assert.Equal(request, new ReadAttributes(receivedRequest));

            // Records can mix success and failure; the failed HardwareVersion record comes back
            // with a null Value.
            ReadAttributesResponse response = new ReadAttributesResponse(3, new ZclAttribute[] {
                new ZclVersionAttribute(2), new HardwareVersionAttribute(ZclStatus.UnsupportedAttribute), new ModelIdentifierAttribute("LED") });
            ReadAttributesResponse parsed = Assert.IsType<ReadAttributesResponse>(new ZclFactory().NewUsing(Receive(response)));

            Assert.Equal(3, parsed.Attributes.Length);
            Assert.Equal(ZclStatus.Success, parsed.Attributes[0].Status);
            Assert.Equal(ZclDataType.UInt8, parsed.Attributes[0].Type);
            Assert.Equal("2", parsed.Attributes[0].Value.ToString());
            Assert.Equal(ZclStatus.UnsupportedAttribute, parsed.Attributes[1].Status);
            Assert.Null(parsed.Attributes[1].Value);
            Assert.Equal("LED", parsed.Attributes[2].Value.ToString());
            Assert.Equal(response, parsed);
            // Neither constructor was given a cluster, yet request and parsed response end up on
            // the same one.
            Assert.Equal(request.ClusterId, parsed.ClusterId);
            // A request built with no attributes writes an empty payload.
            Assert.Equal("", Receive(new ReadAttributes(ZclClusterId.Basic, ZclManufacturerCode.None, ZclDisableDefaultResponse.OnlyOnError, 3)).Payload.ToString());
        }

        [Fact]
        public void ReadAttributesParsesEveryAttributeId()
        {
            ReadAttributes sent = new ReadAttributes(1, new ZclAttribute[] {
                new ZclAttribute(ZclClusterId.Basic, 0x0000, ZclManufacturerCode.None),
                new ZclAttribute(ZclClusterId.Basic, 0x4000, ZclManufacturerCode.None),
                new ZclAttribute(ZclClusterId.Basic, 0x4001, ZclManufacturerCode.None) });

            // The ids 0x0000, 0x4000 and 0x4001 are read from the little-endian pairs 0000, 0040
            // and 0140.
            ReadAttributes parsed = new ReadAttributes(Received(sent, "000000400140"));

            Assert.Equal(new ushort[] { 0x0000, 0x4000, 0x4001 }, parsed.Attributes.Select(a => a.AttributeId));
            Assert.True(sent.Equals(parsed));
            // Five bytes leave half an id, which is rejected as malformed.
            Assert.Throws<MalformedCommandException>(() => new ReadAttributes(Received(sent, "0000004001")));
        }

        [Fact]
        public void WriteAttributesAndTheirResponses()
        {
            ZclAttribute[] attributes = { new PanIdAttribute(0x1A2B), new ChannelAttribute(15) };
            WriteAttributes write = new WriteAttributes(4, attributes);
            // WriteAttributes and WriteAttributesNoResponse carry the same records, yet the
            // factory returns each as its own class.
            WriteAttributes parsedWrite = Assert.IsType<WriteAttributes>(new ZclFactory().NewUsing(Receive(write)));
            Assert.Equal(write, parsedWrite);
            // The value prints in decimal: 0x1A2B is 6699.
            Assert.Equal("6699", parsedWrite.Attributes[0].Value.ToString());

            WriteAttributesNoResponse noResponse = new WriteAttributesNoResponse(5, attributes);
            Assert.Equal(noResponse, Assert.IsType<WriteAttributesNoResponse>(new ZclFactory().NewUsing(Receive(noResponse))));

            WriteAttributesResponse allSuccess = new WriteAttributesResponse(ZclClusterId.Commissioning, ZclManufacturerCode.None, 4, ZclStatus.Success);
            ZclCommand receivedAllSuccess = Receive(allSuccess);
            // A single Success status encodes as the one byte 00 and parses back with no attribute
            // records.
            Assert.Equal("00", receivedAllSuccess.Payload.ToString());
            Assert.Empty(Assert.IsType<WriteAttributesResponse>(new ZclFactory().NewUsing(receivedAllSuccess)).Attributes);

            // A failure record keeps the attribute id next to its status, so the parsed record has
            // PanIdAttribute's id and ReadOnly.
            WriteAttributesResponse failures = new WriteAttributesResponse(4, new ZclAttribute[] { new PanIdAttribute(ZclStatus.ReadOnly) });
            WriteAttributesResponse parsedFailures = new WriteAttributesResponse(Receive(failures));
            Assert.Equal(ZclStatus.ReadOnly, parsedFailures.Attributes.Single().Status);
            Assert.Equal(PanIdAttribute.ATTRIBUTE_ID, parsedFailures.Attributes.Single().AttributeId);
            Assert.Equal(failures, parsedFailures);
            // An all-success response does not equal one that lists failures.
            Assert.NotEqual(allSuccess, parsedFailures);
        }

        [Fact]
        public void ReportAttributesAndDefaultResponse()
        {
            // A generic ZclAttribute with explicit Boolean data sends true, which reads back with
            // the text 1.
            ReportAttributes report = new ReportAttributes(6, new ZclAttribute[] { new ZclAttribute(ZclClusterId.OnOff, 0x0000, ZclManufacturerCode.None, ZclStatus.Success, new ZclAttributeData(ZclDataType.Boolean, true)) });
            ReportAttributes parsedReport = Assert.IsType<ReportAttributes>(new ZclFactory().NewUsing(Receive(report)));
            Assert.Equal("1", parsedReport.Attributes.Single().Value.ToString());
            Assert.Equal(report, parsedReport);

            AddGroup command = new AddGroup(ZclDisableDefaultResponse.DefaultResponseEnabled, 9, 0x0001, "A");
            // ForCommand builds the response from the request's header: the parsed result names
            // AddGroup's command id, the Groups cluster and the server-to-client direction.
            DefaultResponse response = DefaultResponse.ForCommand(command, (byte)ZclStatus.InvalidField);
            response.DisableDefaultResponse = ZclDisableDefaultResponse.OnlyOnError;
            DefaultResponse parsed = Assert.IsType<DefaultResponse>(new ZclFactory().NewUsing(Receive(response)));
            Assert.Equal(AddGroup.COMMAND_ID, parsed.StatusForCommandId);
            Assert.Equal((byte)ZclStatus.InvalidField, parsed.Status);
            Assert.Equal(ZclDirection.ServerToClient, parsed.Direction);
            Assert.Equal(ZclClusterId.Groups, parsed.ClusterId);
        }

        // One value for each constructor argument type the attribute classes take, and its expected text once read back
        static object[] ValueFor(Type type, ZclDataType dataType)
        {
            if (type == typeof(bool)) return new object[] { true, "1" };
            // Integers read back as decimal text, for example 0x5A as 90 and 0x1234 as 4660.
            if (type == typeof(byte)) return new object[] { (byte)0x5A, "90" };
            if (type == typeof(sbyte)) return new object[] { (sbyte)-3, "-3" };
            if (type == typeof(ushort)) return new object[] { (ushort)0x1234, "4660" };
            if (type == typeof(short)) return new object[] { (short)-2, "-2" };
            if (type == typeof(uint)) return new object[] { 0x12345678u, "305419896" };
            // A ulong value prints in the same form as a long Address with that value.
            if (type == typeof(ulong)) return new object[] { 0x0123456789ABCDEFul, Address.Long(0x0123456789ABCDEF).ToString() };
            if (type == typeof(string)) return new object[] { "AbC12", "AbC12" };
            byte[] key = Enumerable.Range(1, 16).Select(i => (byte)i).ToArray();
            if (type == typeof(NetworkKey)) return new object[] { new NetworkKey(key), new NetworkKey(key).ToString() };
            // Attributes of the NetworkKey data type that take a raw byte array print like a
            // NetworkKey built from the same bytes.
            if (dataType == ZclDataType.NetworkKey) return new object[] { key, new NetworkKey(key).ToString() };
            // IEEE values are given least significant byte first, so these bytes print as the long
            // address 0x0123456789ABCDEF.
            if (dataType == ZclDataType.IEEE) return new object[] { new byte[] { 0xEF, 0xCD, 0xAB, 0x89, 0x67, 0x45, 0x23, 0x01 }, Address.Long(0x0123456789ABCDEF).ToString() };
            // Any other byte-array attribute gets the single byte 0x80, read back as 128.
            return new object[] { new byte[] { 0x80 }, "128" };
        }

        static bool IsValueConstructor(ConstructorInfo c)
        {
            // One parameter that is not a ZclStatus, which leaves out the constructor that builds
            // a failure record without a value.
            return c.GetParameters().Length == 1 && c.GetParameters()[0].ParameterType != typeof(ZclStatus);
        }

        public static IEnumerable<object[]> AttributeClasses()
        {
            // Classes are found by reflection over the assembly and sorted by full name, so the
            // theory cases keep a fixed order; each case passes the type name as a string.
            return typeof(ZclAttribute).Assembly.GetTypes()
                .Where(t => t.IsSubclassOf(typeof(ZclAttribute)) && t.GetConstructors().Any(IsValueConstructor))
                .OrderBy(t => t.FullName)
                .Select(t => new object[] { t.FullName });
        }

        [Theory]
        [MemberData(nameof(AttributeClasses))]
        public void AttributeValueIsWrittenAndReadBack(string typeName)
        {
            Type type = typeof(ZclAttribute).Assembly.GetType(typeName);
            // Each such class needs a public static DATA_TYPE field; otherwise GetField returns
            // null and the call throws NullReferenceException.
            ZclDataType dataType = (ZclDataType)type.GetField("DATA_TYPE").GetValue(null);
            // Single throws if a class has more than one value constructor, so a second overload
            // of that kind fails this theory.
            ConstructorInfo constructor = type.GetConstructors().Single(IsValueConstructor);
            object[] value = ValueFor(constructor.GetParameters()[0].ParameterType, dataType);
            ZclAttribute sent = (ZclAttribute)constructor.Invoke(new[] { value[0] });

            // WriteAttributes records carry the data type with the value, so the factory's parse
            // can restore both.
            WriteAttributes parsed = Assert.IsType<WriteAttributes>(new ZclFactory().NewUsing(Receive(new WriteAttributes(1, new[] { sent }))));

            ZclAttribute received = parsed.Attributes.Single();
            Assert.Equal(dataType, received.Type);
            Assert.Equal(value[1], received.Value.ToString());
            // The values are also compared directly, so a value that prints right but differs in
            // type still fails.
            Assert.Equal(sent.Value, received.Value);
            Assert.Equal(sent.AttributeId, received.AttributeId);
            Assert.Equal(sent.ClusterId, received.ClusterId);
        }

        [Fact]
        public void OctetStringSerialNumberFromADevice()
        {
            // Trace: id 0240, data type 41, length 05, then the five characters of AbC12 as bytes.
            Assert.Equal("024041054162433132", Receive(new WriteAttributes(1, new ZclAttribute[] { new SerialNumberAttribute("AbC12") })).Payload.ToString());

            // Two records: id 0x4002, status 00, type 41, length 03 and the bytes 414243; then id
            // 0x0000, status 00, type 20 and the byte 03.
            ReadAttributesResponse parsed = new ReadAttributesResponse(Received(ReadResponse, "02400041034142430000002003"));

            Assert.Equal("ABC", parsed.Attributes[0].Value.ToString());
            Assert.Equal("3", parsed.Attributes[1].Value.ToString());

            // Type 22 carries three bytes, 010203 little-endian, which is 0x030201 or 197121; the
            // second record is id 0x0001 with type 20 and value 3.
            ReadAttributesResponse uint24 = new ReadAttributesResponse(Received(ReadResponse, "000000220102030100002003"));
            Assert.Equal(new[] { "197121", "3" }, uint24.Attributes.Select(a => a.Value.ToString()));
            // Writing the parsed response gives the same bytes, so the three-byte width is kept
            // rather than widened.
            Assert.Equal("000000220102030100002003", Receive(uint24).Payload.ToString());
        }

        public static IEnumerable<object[]> FactoryCommands()
        {
            // Shared by the attribute commands below; the value only needs to survive the round
            // trip.
            ZclAttribute[] attributes = { new ZclVersionAttribute(1) };
            yield return new object[] { new DefaultResponse(ZclClusterId.OnOff, ZclDirection.ServerToClient, ZclDisableDefaultResponse.OnlyOnError, ZclManufacturerCode.None, 1, 0x02, 0x00) };
            yield return new object[] { new ReadAttributes(1, new ZclAttribute[] { new ZclVersionAttribute() }) };
            yield return new object[] { new ReadAttributesResponse(1, attributes) };
            yield return new object[] { new ReportAttributes(1, attributes) };
            yield return new object[] { new WriteAttributes(1, attributes) };
            yield return new object[] { new WriteAttributesNoResponse(1, attributes) };
            yield return new object[] { new WriteAttributesResponse(1, new ZclAttribute[] { new ZclVersionAttribute(ZclStatus.ReadOnly) }) };
            yield return new object[] { new Blink(1, 2, 3) };
            yield return new object[] { new Identify(1, 10) };
            yield return new object[] { new AddGroup(ZclDisableDefaultResponse.DefaultResponseEnabled, 1, 0x10, "Hall") };
            yield return new object[] { new AddGroupResponse(1, 0x00, 0x10) };
            yield return new object[] { new RemoveGroup(1, 0x10) };
            yield return new object[] { new RemoveGroupResponse(1, 0x8B, 0x10) };
            yield return new object[] { new RemoveAllGroups(1) };
            yield return new object[] { new GetGroupMembership(1, new ushort[] { 0x10, 0x20 }) };
            yield return new object[] { new GetGroupMembershipResponse(1, 5, new ushort[] { 0x10, 0x20 }) };
            yield return new object[] { new RestartDevice(1, RestartDevice.StartupModeOption.RestartUsingCurrentNetworkState, RestartDevice.ImmediateOption.DeviceMayChoosesTimeOfRestart, 3, 4) };
            yield return new object[] { new RestartDeviceResponse(1, 0x00) };
            yield return new object[] { new GetAreaAssignment(1, 0x0102) };
            yield return new object[] { new GetAreaAssignmentResponse(1, 0x0102) };
            yield return new object[] { new GetAdditionalAreaList(ZclDisableDefaultResponse.DefaultResponseEnabled, 1) };
            yield return new object[] { new GetAdditionalAreaListResponse(1, 0x0001, 2, new ushort[] { 0x0002, 0x0003 }) };
            yield return new object[] { new StoreSceneResponse(1, 0x00, 0x10, 4) };
        }

        [Theory]
        [MemberData(nameof(FactoryCommands))]
        public void FactoryGivesTheTypedCommand(ZclCommand sent)
        {
            ZclCommand parsed = new ZclFactory().NewUsing(Receive(sent));

            // The factory must return exactly the sent command's class, not a base or related
            // class, and with equal content.
            Assert.IsType(sent.GetType(), parsed);
            Assert.Equal(sent, parsed);
        }

        [Fact]
        public void FactoryGivesAPlainCommandForAnUnknownOne()
        {
            ZclCommand unknown = new ZclCommand(ZclClusterId.Basic, ZclFrameType.ClusterSpecific, ZclDirection.ClientToServer,
                ZclDisableDefaultResponse.OnlyOnError, ZclManufacturerCode.None, 1, 0x7F, new PayloadReader(new Payload("0102")));

            // Command id 0x7F on Basic has no typed class, so the factory returns a generic
            // command that still holds the payload.
            ZclCommand parsed = new ZclFactory().NewUsing(unknown);

            Assert.Equal(typeof(ZclCommand), parsed.GetType());
            Assert.Equal("0102", parsed.Payload.ToString());
            // A command built without a payload reader and with a null DisableDefaultResponse also
            // comes back as a plain ZclCommand.
            Assert.Equal(typeof(ZclCommand), new ZclFactory().NewUsing(new ZclCommand(ZclClusterId.Basic, ZclFrameType.ClusterSpecific, ZclDirection.ClientToServer, null, ZclManufacturerCode.None, 1, 0x7F)).GetType());
        }

        [Fact]
        public void ErrorPathsOfTheFoundationCommands()
        {
            // A truncated payload
            WriteAttributesResponse writeResponse = new WriteAttributesResponse(ZclClusterId.Basic, ZclManufacturerCode.None, 1, ZclStatus.Success);
            // One record with id, status and type 20, but no value byte.
            Assert.Throws<MalformedCommandException>(() => new ReadAttributesResponse(Received(ReadResponse, "00000020")));
            // Status byte 86 followed by only one byte of the two-byte attribute id.
            Assert.Throws<MalformedCommandException>(() => new WriteAttributesResponse(Received(writeResponse, "8600")));
            // A default response carries both a command id and a status, and only one byte is
            // given.
            Assert.Throws<MalformedCommandException>(() => new DefaultResponse(Received(new DefaultResponse(ZclClusterId.Basic, ZclDirection.ServerToClient, ZclDisableDefaultResponse.OnlyOnError, ZclManufacturerCode.None, 1), "02")));
            // A success record after a failure record is malformed
            Assert.Throws<MalformedCommandException>(() => new WriteAttributesResponse(Received(writeResponse, "88000000")));

            // A command of another kind
            ZclCommand readResponse = Received(ReadResponse, "");
            // The payload is empty, so only the header decides these outcomes.
            Assert.Throws<MatchHeaderException>(() => new ReadAttributes(readResponse));
            Assert.Throws<MatchHeaderException>(() => new WriteAttributes(readResponse));
            Assert.Null(ZclCommand.As<ReportAttributes>(readResponse));

            // A request template without attributes matches any response of its cluster; a filled one only its own
            ZclCommand received = Receive(new ReadAttributesResponse(1, new ZclAttribute[] { new ZclVersionAttribute(1) }));
            // Equals here is compared against a generic received command, and a null sequence
            // number and attribute list are left out of the comparison.
            Assert.True(new ReadAttributesResponse(ZclClusterId.Basic, ZclManufacturerCode.None, null, null).Equals(received));
            Assert.False(new ReadAttributesResponse(ZclClusterId.OnOff, ZclManufacturerCode.None, null, null).Equals(received));
            // The received attribute holds 1 against the template's 2, so the filled template does
            // not match.
            Assert.False(new ReadAttributesResponse(null, new ZclAttribute[] { new ZclVersionAttribute(2) }).Equals(received));
        }
    }
}

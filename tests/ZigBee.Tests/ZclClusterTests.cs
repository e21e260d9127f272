/*
 * Round-trips cluster-specific ZCL commands of many clusters. Each command is written to bytes,
 * rebuilt as a generic ZclCommand with the same header, and parsed again through its typed
 * constructor or ZclFactory. RoundTrip then checks that writing the parsed command again gives
 * identical bytes and that Equals and ToString agree with the sent command. Error cases cover
 * payloads one byte short, commands of another cluster, and the separate cluster that
 * ManualDimmerSync matches on. Receive is shared with ZclFoundationTests through a using static
 * import.
 */
using System;
using ZigBee;
using ZigBee.Zcl;
using ZigBee.Zcl.AreaAssignmentCluster;
using ZigBee.Zcl.AreaStatusCluster;
using ZigBee.Zcl.BlinkCluster;
using ZigBee.Zcl.CommissioningCluster;
using ZigBee.Zcl.ControlAreaInformationCluster;
using ZigBee.Zcl.Foundation;
using ZigBee.Zcl.GroupsCluster;
using ZigBee.Zcl.IdentifyCluster;
using ZigBee.Zcl.LevelControlCluster;
using ZigBee.Zcl.ManualDimmerSync;
using ZigBee.Zcl.MonitorConfigurationCluster;
using ZigBee.Zcl.OnOffCluster;
using ZigBee.Zcl.ScenesCluster;
using ZigBee.Zcl.TunnelCluster;
using ZigBee.Zcl.WakeUpCluster;
using Xunit;

namespace ZigBee.Tests
{
    public class ZclClusterTests
    {
        // Writes a command's payload and hands it back as a receiver sees it: a generic ZclCommand.
        internal static ZclCommand Receive(ZclCommand sent)
        {
            // Only the payload passes through bytes; the header fields are copied as they are, so
            // these tests cover payload encoding and the typed constructors' header match, not
            // header encoding.
            Payload payload = new Payload();
            sent.WriteToPayload(new PayloadWriter(payload));
            return new ZclCommand(sent.ClusterId, sent.FrameType, sent.Direction, sent.DisableDefaultResponse,
                sent.ManufacturerCode, sent.SequenceNumber, sent.CommandId, new PayloadReader(payload));
        }

        // Parses a received copy of the command through its typed constructor and checks it against the sent one.
        static T RoundTrip<T>(T sent) where T : ZclCommand
        {
            ZclCommand received = Receive(sent);
            // Activator needs a public constructor taking one ZclCommand on every class passed
            // here; without one it throws MissingMethodException.
            T parsed = (T)Activator.CreateInstance(typeof(T), received);
            // Comparing the bytes written by the parsed command catches fields that parse but are
            // written back differently.
            Assert.Equal(received.Payload.ToString(), Receive(parsed).Payload.ToString());
            Assert.Equal(sent, parsed);
            // ToString is compared as well, so every field shown in the text must survive parsing.
            Assert.Equal(sent.ToString(), parsed.ToString());
            return parsed;
        }

        [Fact]
        public void AddGroupComesBackFromTheFactory()
        {
            AddGroup sent = new AddGroup(ZclDisableDefaultResponse.DefaultResponseEnabled, 7, 0x1234, "Hall");

            // Assert.IsType returns the object already cast, so a wrong factory mapping fails here
            // before the property checks.
            AddGroup parsed = Assert.IsType<AddGroup>(new ZclFactory().NewUsing(Receive(sent)));

            Assert.Equal(0x1234, parsed.GroupId);
            Assert.Equal("Hall", parsed.GroupName);
        }

        [Fact]
        public void GroupsCommands()
        {
            // List fields are written element by element and come back as a ushort array in the
            // same order.
            GetGroupMembershipResponse membership = RoundTrip(new GetGroupMembershipResponse(2, 10, new ushort[] { 0x0001, 0xFFF7 }));
            Assert.Equal(new ushort[] { 0x0001, 0xFFF7 }, membership.GroupList);
            RoundTrip(new GetGroupMembership(2, new ushort[] { 0x0001 }));
            RoundTrip(new RemoveGroupResponse(2, 0x8B, 0x0001));
        }

        [Fact]
        public void ScenesCommands()
        {
            StoreSceneResponse stored = RoundTrip(new StoreSceneResponse(3, 0x00, 0x0010, 7));
            Assert.Equal(7, stored.SceneId);
            RoundTrip(new StoreScene(3, 0x0010, 7));
            RoundTrip(new RecallScene(3, 0x0010, 7));
            RoundTrip(new RemoveScene(3, 0x0010, 7));
            RoundTrip(new RemoveAllScenes(3, 0x0010));
            RoundTrip(new ViewScene(3, 0x0010, 7));
            RoundTrip(new ViewZentevikScene(3, 0x0010, 7));
            RoundTrip(new GetSceneMembership(3, 0x0010));
            RoundTrip(new RestoreDefaultScenes(3));
        }

        [Fact]
        public void IdentifyBlinkAndWakeUp()
        {
            // Unlike the other Identify commands here, this constructor takes the
            // disable-default-response setting first.
            IdentifyQueryResponse response = RoundTrip(new IdentifyQueryResponse(ZclDisableDefaultResponse.OnlyOnError, 4, 30));
            Assert.Equal(30, response.RemainingTime);
            RoundTrip(new Identify(4, 60));
            RoundTrip(new IdentifyQuery(4));
            RoundTrip(new IdentifyShowEvent(4, 2));
            RoundTrip(new Blink(4, 1, 2));
            RoundTrip(new WakeUp(4));
        }

        [Fact]
        public void OnOffAndLevel()
        {
            ManualDimmerSync dim = RoundTrip(new ManualDimmerSync(0x63, 5, ZclDisableDefaultResponse.DefaultResponseEnabled));
            // The ManualDimmerSync payload is the single dim-level byte 0x63; the other arguments
            // stay in the header.
            Assert.Equal("63", Receive(dim).Payload.ToString());
            Step step = RoundTrip(new Step(StepMode.Down, 16, 10, 5, ZclDisableDefaultResponse.DefaultResponseEnabled));
            Assert.Equal(StepMode.Down, step.StepMode);
            RoundTrip(new StepWithOnOff(StepMode.Up, 16, 10, 5, ZclDisableDefaultResponse.DefaultResponseEnabled));
            RoundTrip(new MoveToLevel(200, 10, 5, ZclDisableDefaultResponse.DefaultResponseEnabled));
            RoundTrip(new MoveToLevelWithOnOff(200, 10, 5, ZclDisableDefaultResponse.DefaultResponseEnabled));
            RoundTrip(new On(5, ZclDisableDefaultResponse.DefaultResponseEnabled));
            RoundTrip(new Off(5, ZclDisableDefaultResponse.DefaultResponseEnabled));
            RoundTrip(new ForceAutoMode(5, ZclDisableDefaultResponse.DefaultResponseEnabled));
            // ReadAttributes writes each attribute as its two-byte id, least significant byte
            // first, so one MaxLevelAttribute gives 0300, the id 0x0003.
            Assert.Equal("0300", Receive(new ReadAttributes(5, new ZclAttribute[] { new MaxLevelAttribute() })).Payload.ToString());
        }

        [Fact]
        public void Commissioning()
        {
            // Delay comes from the first of the two trailing numbers, 3.
            RestartDevice restart = RoundTrip(new RestartDevice(6, RestartDevice.StartupModeOption.RestartUsingCurrentNetworkState, RestartDevice.ImmediateOption.DeviceMayChoosesTimeOfRestart, 3, 4));
            Assert.Equal(3, restart.Delay);
            RoundTrip(new RestartDeviceResponse(6, 0x00));
        }

        [Fact]
        public void ControlAreaInformation()
        {
            // Address lists and alarm records are nested in the payload; RoundTrip's byte
            // comparison checks their element order and widths.
            QueryDeviceListResponse list = RoundTrip(new QueryDeviceListResponse(ZclDisableDefaultResponse.OnlyOnError, 7, 2, new ushort[] { 0x1234, 0x5678 }));
            Assert.Equal(new ushort[] { 0x1234, 0x5678 }, list.NwkAddressList);
            GetDeviceInfoResponse info = RoundTrip(new GetDeviceInfoResponse(ZclDisableDefaultResponse.OnlyOnError, 7, 0x1234, 0x0011223344556677, GetDeviceInfoResponse.DeviceType_t.Router,
                GetDeviceInfoResponse.DeviceStatus_t.Active, 0x0F, new[] { new GetDeviceInfoResponse.AlarmRecord(1, 0x0006, 1000) }));
            // timeStamp is unsigned, hence the 1000u literal.
            Assert.Equal(1000u, info.AlarmList[0].timeStamp);
            RoundTrip(new GetDeviceInfoResponseDorrevan(ZclDisableDefaultResponse.OnlyOnError, 7, 0x1234, 0x0011223344556677, GetDeviceInfoResponseDorrevan.DeviceType_t.EndDevice,
                GetDeviceInfoResponseDorrevan.DeviceStatus_t.Missing, new[] { new GetDeviceInfoResponseDorrevan.AlarmRecord(2, 0x0008, 2000) }));
            RoundTrip(new GetQueryDeviceInfoResponse(ZclDisableDefaultResponse.OnlyOnError, 7, 0x1234, 0x0011223344556677, GetQueryDeviceInfoResponse.DeviceType_t.Router,
                GetQueryDeviceInfoResponse.DeviceStatus_t.Present, 0x03, new[] { new GetQueryDeviceInfoResponse.AlarmRecord(3, 0x0300, 3000) }));
            // A default-constructed response prints an unset alarm count as '?', so ToString works
            // before any field is set.
            Assert.Contains("alarmCount: ?", new GetDeviceInfoResponseDorrevan().ToString());
            RoundTrip(new GetDeviceInfo(7, 1));
            RoundTrip(new GetDeviceCount(7));
            RoundTrip(new GetDeviceCountResponse(ZclDisableDefaultResponse.OnlyOnError, 7, 3));
            RoundTrip(new GetQueryDeviceInfo(7, 0x1234));
            RoundTrip(new QueryDeviceList(7, 0x0F));
        }

        [Fact]
        public void AreaAssignmentMonitorConfigurationAndAreaStatus()
        {
            SetAdditionalAreaList set = RoundTrip(new SetAdditionalAreaList(8, 0x0001, 2, new ushort[] { 0x0002, 0x0003 }));
            Assert.Equal(new ushort[] { 0x0002, 0x0003 }, set.AreaList);
            RoundTrip(new GetAdditionalAreaListResponse(8, 0x0001, 2, new ushort[] { 0x0002, 0x0003 }));
            RoundTrip(new AddAdditionalArea(8, 0x0001, 0x0004));
            RoundTrip(new RemoveAdditionalArea(8, 0x0001, 0x0004));
            RoundTrip(new GetAreaAssignment(8, 0x0001));
            RoundTrip(new GetAreaAssignmentResponse(8, 0x0001));
            RoundTrip(new OccupancyLevelStatus(8, 2, 0x0001));
        }

        [Fact]
        public void DataTransferTunnel()
        {
            ReadMemoryBankRequest read = RoundTrip(new ReadMemoryBankRequest(9, 1, 2, 3, 4));
            // The four single-byte arguments map in order to Bank, subBank, Offset and dataCount.
            Assert.Equal(new byte[] { 1, 2, 3, 4 }, new[] { read.Bank, read.subBank, read.Offset, read.dataCount });
            // Data fields carry raw Payload bytes and are compared by their hex text.
            ReadMemoryBankResponse readResponse = RoundTrip(new ReadMemoryBankResponse(9, 0, 2, new Payload("ABCD")));
            Assert.Equal("ABCD", readResponse.Data.ToString());
            WriteMemoryBankRequest write = RoundTrip(new WriteMemoryBankRequest(9, 1, 2, 3, new Payload("0102")));
            Assert.Equal("0102", write.Data.ToString());
            RoundTrip(new WriteMemoryBankResponse(9, 0));
            RoundTrip(new ILIMessageTunnel(9, 0x1234, new Payload("AA")));
            TransferData transfer = RoundTrip(new TransferData(9, 0x05, new Payload("0A0B")));
            Assert.Equal("0A0B", transfer.CommandData.ToString());
        }

        [Fact]
        public void ErrorPathsOfTheClusterCommands()
        {
            // A truncated payload
            ZclCommand truncated = Receive(new AddGroup(ZclDisableDefaultResponse.DefaultResponseEnabled, 1, 0x0001, "Hall"));
            // Removing the final byte makes the typed constructor report MalformedCommandException
            // rather than let EndOfPayloadException through.
            truncated.Payload.RemoveAt(truncated.Payload.Count - 1);
            Assert.Throws<MalformedCommandException>(() => new AddGroup(truncated));
            // A response carrying a group list is rejected the same way when one byte is missing.
            ZclCommand shortList = Receive(new GetGroupMembershipResponse(1, 10, new ushort[] { 0x0001 }));
            shortList.Payload.RemoveAt(shortList.Payload.Count - 1);
            Assert.Throws<MalformedCommandException>(() => new GetGroupMembershipResponse(shortList));

            // A command of another cluster
            ZclCommand off = Receive(new Off(1, ZclDisableDefaultResponse.DefaultResponseEnabled));
            // Typed constructors reject a command from another cluster with MatchHeaderException;
            // As returns null for the same mismatch.
            Assert.Throws<MatchHeaderException>(() => new AddGroup(off));
            Assert.Throws<MatchHeaderException>(() => new ManualDimmerSync(off));
            Assert.Null(ZclCommand.As<ManualDimmerSync>(off));

            // ManualDimmerSync is sent and matched on its own cluster
            ZclCommand dim = new ZclCommand(ZclClusterId.ManualDimmerSynchronization, ZclFrameType.ClusterSpecific, ZclDirection.ClientToServer,
                ZclDisableDefaultResponse.DefaultResponseEnabled, ZclManufacturerCode.None, 1, 0x00, new PayloadReader(new Payload("63")));
            // A hand-built header on the ManualDimmerSynchronization cluster, cluster-specific,
            // client-to-server, with command id 0x00, is what As<ManualDimmerSync> accepts.
            Assert.Equal(0x63, ZclCommand.As<ManualDimmerSync>(dim).DimLevel);
        }
    }
}

using ZigBee;
using ZigBee.Zcl;
using ZigBee.Zcl.GroupsCluster;
using Xunit;

namespace ZigBee.Tests
{
    public class ZclClusterTests
    {
        // Writes a command's payload and hands it back as a receiver sees it: a generic ZclCommand.
        internal static ZclCommand Receive(ZclCommand sent)
        {
            Payload payload = new Payload();
            sent.WriteToPayload(new PayloadWriter(payload));
            return new ZclCommand(sent.ClusterId, sent.FrameType, sent.Direction, sent.DisableDefaultResponse,
                sent.ManufacturerCode, sent.SequenceNumber, sent.CommandId, new PayloadReader(payload));
        }

        [Fact]
        public void AddGroupComesBackFromTheFactory()
        {
            AddGroup sent = new AddGroup(ZclDisableDefaultResponse.DefaultResponseEnabled, 7, 0x1234, "Hall");

            AddGroup parsed = Assert.IsType<AddGroup>(new ZclFactory().NewUsing(Receive(sent)));

            Assert.Equal(0x1234, parsed.GroupId);
            Assert.Equal("Hall", parsed.GroupName);
        }
    }
}

using System;
using ZigBee;
using ZigBee.Zcl;
using ZigBee.Zcl.BasicCluster;
using ZigBee.Zcl.Foundation;

namespace Example
{
    public class Program
    {
        public static void Main()
        {
            // Request: read two Basic cluster attributes
            ReadAttributes request = new ReadAttributes(1, new ZclAttribute[] { new ZclVersionAttribute(), new ModelIdentifierAttribute() });
            request.WriteToPayload(new PayloadWriter(request.Payload));
            Console.WriteLine("ReadAttributes payload: {0}", request.Payload);

            // Response, written the same way by the device
            ReadAttributesResponse response = new ReadAttributesResponse(1, new ZclAttribute[] { new ZclVersionAttribute(1), new ModelIdentifierAttribute("LED-Driver") });
            Payload received = new Payload();
            response.WriteToPayload(new PayloadWriter(received));

            // Receive it as a generic command and let the factory pick the typed class
            ZclCommand generic = new ZclCommand(ZclClusterId.Basic, ZclFrameType.Foundation, ZclDirection.ServerToClient,
                ZclDisableDefaultResponse.OnlyOnError, ZclManufacturerCode.None, 1, ReadAttributesResponse.COMMAND_ID, new PayloadReader(received));
            Console.WriteLine(new ZclFactory().NewUsing(generic));
        }
    }
}

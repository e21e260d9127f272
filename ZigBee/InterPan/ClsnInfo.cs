/*
 * Packs and unpacks a one-byte bit field of five flags, in which bit 6 is read either as a
 * button-link initiator or as a button-link response value. Each flag is kept as a nullable enum,
 * so an instance can describe only some flags. The constructors fill different subsets, the byte
 * constructor fills all six, and ToByte turns them back into a byte. Equals treats a flag that is
 * unset on either side as matching. The properties and ToByte read Nullable.Value, so they throw
 * InvalidOperationException for any flag the chosen constructor left unset.
 */
using System;
using System.Collections.Generic;

namespace ZigBee.InterPan
{
    public class ClsnInfo
    {
        /// <summary>
        /// Sets every flag that ToByte needs; buttonLinkResponse stays unset, so ToByte takes bit 6
        /// from the initiator value.
        /// </summary>
        public ClsnInfo(
            FactoryState factoryNew,
            AddressAssignmentCapable addressAssignmentCapable,
            TouchLinkInitiator touchLinkInitiator,
            TouchLinkTimeWindow touchLinkTimeWindow,
            ButtonLinkInitiator buttonLinkInitiator)
        {
            this.factoryNew = factoryNew;
            this.addressAssignmentCapable = addressAssignmentCapable;
            this.touchLinkInitiator = touchLinkInitiator;
            this.touchLinkTimeWindow = touchLinkTimeWindow;
            this.buttonLinkInitiator = buttonLinkInitiator;
        }

        /// <summary>
        /// Only bit 6 is known here. The other flags stay unset and have no setters, so ToByte and
        /// the other properties throw, but Equals can still compare this instance on the initiator
        /// alone.
        /// </summary>
        public ClsnInfo(
            ButtonLinkInitiator buttonLinkInitiator)
        {
            this.buttonLinkInitiator = buttonLinkInitiator;
        }

        /// <summary>
        /// The response reading of bit 6 on its own; Equals compares it only against other
        /// instances' buttonLinkResponse.
        /// </summary>
        public ClsnInfo(
            ButtonLinkResponse buttonLinkResponse)
        {
            this.buttonLinkResponse = buttonLinkResponse;
        }

        /// <summary>
        /// The response counterpart of the first constructor; ToByte takes bit 6 from the response
        /// because buttonLinkInitiator is unset.
        /// </summary>
        public ClsnInfo(
            FactoryState factoryNew,
            AddressAssignmentCapable addressAssignmentCapable,
            TouchLinkInitiator touchLinkInitiator,
            TouchLinkTimeWindow touchLinkTimeWindow,
            ButtonLinkResponse buttonLinkResponse)
        {
            this.factoryNew = factoryNew;
            this.addressAssignmentCapable = addressAssignmentCapable;
            this.touchLinkInitiator = touchLinkInitiator;
            this.touchLinkTimeWindow = touchLinkTimeWindow;
            this.buttonLinkResponse = buttonLinkResponse;
        }

        /// <summary>
        /// Fills the two touch-link flags with No and Normal, so the result still has every flag
        /// that ToByte needs.
        /// </summary>
        public ClsnInfo(
            FactoryState factoryNew,
            AddressAssignmentCapable addressAssignmentCapable,
            ButtonLinkResponse buttonLinkResponse)
            : this(factoryNew, addressAssignmentCapable,
            TouchLinkInitiator.No,
            TouchLinkTimeWindow.Normal,
            buttonLinkResponse)
        {
        }

        public ClsnInfo(
            byte clsnInfo)
        {
            // Each flag is one bit shifted down and masked to 0 or 1 before the enum cast, and
            // bits 2, 3 and 7 are dropped. For example, 0xFF sets all five flags to 1, and ToByte
            // then gives 0x73 (1 + 2 + 16 + 32 + 64).
            factoryNew = (FactoryState)((clsnInfo >> 0) & 0x01);
            addressAssignmentCapable = (AddressAssignmentCapable)((clsnInfo >> 1) & 0x01);
            touchLinkInitiator = (TouchLinkInitiator)((clsnInfo >> 4) & 0x01);
            touchLinkTimeWindow = (TouchLinkTimeWindow)((clsnInfo >> 5) & 0x01);
            buttonLinkInitiator = (ButtonLinkInitiator)((clsnInfo >> 6) & 0x01);
            // Bit 6 is stored under both readings, converted through its integer value, so a
            // decoded instance can equal either an initiator-only or a response-only instance
            // holding the same bit.
            buttonLinkResponse = (ButtonLinkResponse)ButtonLinkInitiator;
        }

        public FactoryState FactoryNew { get { return factoryNew.Value; } }
        public AddressAssignmentCapable AddressAssignmentCapable { get { return addressAssignmentCapable.Value; } }
        public TouchLinkInitiator TouchLinkInitiator { get { return touchLinkInitiator.Value; } }
        public TouchLinkTimeWindow TouchLinkTimeWindow { get { return touchLinkTimeWindow.Value; } }
        public ButtonLinkInitiator ButtonLinkInitiator { get { return buttonLinkInitiator.Value; } }
        public ButtonLinkResponse ButtonLinkResponse { get { return buttonLinkResponse.Value; } }

        public byte ToByte()
        {
            // Uses the same shifts as the byte constructor, so 0x43 decodes to bits 0, 1 and 6 and
            // encodes back to 0x43. The first four flags must be set. Bit 6 comes from the
            // initiator when it is present and otherwise from the response, whose property throws
            // if it is unset too.
            return (byte)(
                ((byte)factoryNew.Value << 0) |
                ((byte)addressAssignmentCapable.Value << 1) |
                ((byte)touchLinkInitiator.Value << 4) |
                ((byte)touchLinkTimeWindow.Value << 5) |
                ((buttonLinkInitiator.HasValue ? (byte)ButtonLinkInitiator : (byte)ButtonLinkResponse) << 6));
        }

        public override bool Equals(object obj)
        {
            if (Object.ReferenceEquals(this, obj)) return true;
            ClsnInfo that = obj as ClsnInfo;
            if (that == null) return false;

            // Each flag is compared only when both instances have it, so two instances with no set
            // flag in common are equal.
            if (factoryNew.HasValue && that.factoryNew.HasValue)
            {
                if (factoryNew != that.factoryNew) return false;
            }

            if (addressAssignmentCapable.HasValue && that.addressAssignmentCapable.HasValue)
            {
                if (addressAssignmentCapable != that.addressAssignmentCapable) return false;
            }

            if (touchLinkInitiator.HasValue && that.touchLinkInitiator.HasValue)
            {
                if (touchLinkInitiator != that.touchLinkInitiator) return false;
            }

            if (touchLinkTimeWindow.HasValue && that.touchLinkTimeWindow.HasValue)
            {
                if (touchLinkTimeWindow != that.touchLinkTimeWindow) return false;
            }

            if (buttonLinkInitiator.HasValue && that.buttonLinkInitiator.HasValue)
            {
                if (buttonLinkInitiator != that.buttonLinkInitiator) return false;
            }

            if (buttonLinkResponse.HasValue && that.buttonLinkResponse.HasValue)
            {
                if (buttonLinkResponse != that.buttonLinkResponse) return false;
            }

            return true;
        }

        public override string ToString()
        {
            List<string> list = new List<string>();
            // A nullable compared with null is true when the flag is unset, and such flags print
            // as "?".
            list.Add(String.Format("factoryNew: {0}",
                (factoryNew == null ? "?" : FactoryNew.ToString())));
            list.Add(String.Format("addressAssignmentCapable: {0}",
                (addressAssignmentCapable == null) ? "?" : (AddressAssignmentCapable.ToString())));
            list.Add(String.Format("touchLinkInitiator: {0}",
                (touchLinkInitiator == null ? "?" : TouchLinkInitiator.ToString())));
            list.Add(String.Format("touchLinkTimeWindow: {0}",
                (touchLinkTimeWindow == null ? "?" : TouchLinkTimeWindow.ToString())));
            list.Add(String.Format("buttonLinkInitiator: {0}",
                (buttonLinkInitiator == null ? "?" : ButtonLinkInitiator.ToString())));
            list.Add(String.Format("buttonLinkResponse: {0}",
                (buttonLinkResponse == null ? "?" : ButtonLinkResponse.ToString())));
            return "{ " + String.Join(", ", list.ToArray()) + " }";
        }

        /// <summary>
        /// Null means the flag was not given to the constructor; no member sets or clears a field
        /// after construction.
        /// </summary>
        Nullable<FactoryState> factoryNew;
        Nullable<AddressAssignmentCapable> addressAssignmentCapable;
        Nullable<TouchLinkInitiator> touchLinkInitiator;
        Nullable<TouchLinkTimeWindow> touchLinkTimeWindow;
        Nullable<ButtonLinkInitiator> buttonLinkInitiator;
        Nullable<ButtonLinkResponse> buttonLinkResponse;
    }
}

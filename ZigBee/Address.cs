using System;
using System.Globalization;

namespace ZigBee
{
    /// <summary>
    /// Defines an address for a ZigBee message
    /// </summary>
    /// <remarks>Note that there are some combinations of (AddressMode, Target, Endpoint) that are legal, but
    /// not used in ZigBee, e.g. a short target with a group address, broadcast with a normal endpoint etc.</remarks>
    public class Address
    {
        /// <summary>
        /// addr holds the target for every mode. SetAddress limits it to 16 bits for Short, Group
        /// and Broadcast, and allows the full 64 bits for Long and Local.
        /// </summary>
        AddressingMode mode;
        ulong addr;
        byte? endpoint;

        /// <summary>
        /// The addressing mode of this address
        /// </summary>
        public AddressingMode AddressingMode
        {
            get { return mode; }
        }

        /// <summary>
        /// The target of this address - throws <see cref="InvalidAddressException"/> if accessed
        /// for network packets that does not need a target i.e. broadcast, binding and localhost.
        /// </summary>
        /// <exception cref="InvalidAddressException"></exception>
        public ulong Target
        {
            get { return GetAddress(); }
            // The setter keeps the current mode, so the value is range-checked against it. On a
            // NotPresent address the setter always throws.
            set { SetAddress(mode, value); }
        }

        /// <summary>
        /// The endpoint of this address - or null of the address does not support endpoints.
        /// </summary>
        public Byte? Endpoint
        {
            get { return endpoint; }
            set { endpoint = value; }
        }

        /// <summary>
        /// Creates an empty address
        /// </summary>
        public Address()
        {

        }

        /// <summary>
        /// Creates an address with a given addressing mode
        /// </summary>
        /// <remarks>The address can only be created successfully if the addressing mode does not need
        /// a target or endpoint e.g. broadcasts or localhost</remarks>
        public Address(AddressingMode mode)
        {
            // Only Broadcast, NotPresent and Local get past this call. Every other mode throws.
            SetAddress(mode);
        }

        /// <summary>
        /// Creates an address with a given addressing mode and target
        /// </summary>
        public Address(AddressingMode mode, ulong target)
        {
            SetAddress(mode, target);
        }

        /// <summary>
        /// Creates an address with given addressing mode, target and endpoint (may be null).
        /// </summary>
        public Address(AddressingMode mode, ulong? target, byte? endpoint)
        {
            // When an endpoint is given it takes priority, and the target may still be null. The
            // endpoint-taking SetAddress handles both cases.
            if (endpoint != null)
                SetAddress(mode, target, endpoint.Value);
            else if (target != null)
                SetAddress(mode, target.Value);
            else
                SetAddress(mode);
        }

        /// <summary>
        /// Creates an address with given addressing mode, target (may be null) and endpoint.
        /// </summary>
        public Address(AddressingMode mode, ulong? target, byte endpoint)
        {
            SetAddress(mode, target, endpoint);
        }

        /// <summary>
        /// Sets the target address and mode.
        /// </summary>
        public void SetAddress(AddressingMode mode)
        {
            // Only the mode is assigned here. addr and endpoint keep whatever values they held
            // before.
            switch (mode)
            {
                case AddressingMode.Broadcast:
                case AddressingMode.NotPresent:
                case AddressingMode.Local:
                    this.mode = mode;
                    return;
                default:
                    throw new InvalidAddressException("Only broadcast and empty addresses do not need to specify a target");
            }
        }

        /// <summary>
        /// Sets the target address and mode.
        /// </summary>
        public void SetAddress(AddressingMode mode, ulong target)
        {
            // Long and Local have no range check. Broadcast is limited to 16 bits, like Short and
            // Group. For example, 0x10000 is rejected for Short.
            switch (mode)
            {
                case AddressingMode.NotPresent:
                    throw new InvalidAddressException("Broadcast, localhost or empty addresses may not specify a target");
                case AddressingMode.Short:
                    if (target > 0xffff)
                        throw new InvalidAddressException("Short address is a 16 bit address");
                    break;
                case AddressingMode.Broadcast:
                case AddressingMode.Group:
                    if (target > 0xffff)
                        throw new InvalidAddressException("Group ID is a 16 bit number");
                    break;
            }
            // Mode and target are stored only after the checks pass, so a rejected call leaves
            // both unchanged.
            this.mode = mode;
            this.addr = target;
        }

        /// <summary>
        /// Sets the target address, mode and endpoint
        /// </summary>
        public void SetAddress(AddressingMode mode, ulong? target, byte endpoint)
        {
            // Mode and target are stored first. The endpoint is checked afterwards against the
            // stored mode, so for Group or NotPresent they are already assigned when the exception
            // is thrown.
            if (target == null)
                SetAddress(mode);
            else
                SetAddress(mode, target.Value);

            if (this.AddressingMode == AddressingMode.Group || this.AddressingMode == AddressingMode.NotPresent)
                throw new InvalidAddressException("Group or empty addresses may not specify an endpoint");
            else
                this.endpoint = endpoint;
        }

        ulong GetAddress()
        {
            // Broadcast falls through to return addr, which stays 0 unless a broadcast value was
            // set.
            switch (mode)
            {
                case AddressingMode.NotPresent:
                case AddressingMode.Local:
                    throw new InvalidAddressException("Localhost and empty addresses do not have a target");
                default:
                    return addr;
            }
        }

        /// <summary>
        /// Returns the bytes of a long target as "0x" followed by hex digits, least significant byte
        /// first unless swap is set. Other addressing modes give just "0x".
        /// </summary>
        public string ToTargetOnlyStringMO(bool swap)
        {
            string s = "0x";
            switch (this.mode)
                {
                case AddressingMode.Long:
                    {
                        ulong addr = this.addr;

                        // Least significant byte on the left
                        if (!swap)
                        {
                            byte i;
                            // For example, 0x0011223344556677 gives "0x7766554433221100" with swap
                            // false and "0x0011223344556677" with swap true.
                            for (i = 0; i <= 7; i++)
                            {
                                s += string.Format(CultureInfo.InvariantCulture, "{0:X2}", (addr >> (i * 8)) & 0xFF);
                            }
                        }
                        // Most significant byte on the left (natural representation)
                        else
                        {
                            // The counter is signed so the loop can end at -1. A byte counter
                            // would wrap from 0 to 255 and the loop would never end.
                            sbyte i;
                            for (i = 7; i >= 0; i--)
                            {
                                s += string.Format(CultureInfo.InvariantCulture, "{0:X2}", (addr >> (i * 8)) & 0xFF);
                            }
                        }
                        break;
                    }
                default:
                    break;
            }
            return s;
        }

        /// <summary>
        /// Gives only the target, with no mode letter or endpoint. For example, S=0x1234.8 gives
        /// "0x1234".
        /// </summary>
        public string ToTargetOnlyString()
        {
            return ToString(true);
        }

        /// <summary>
        /// Returns an xdigit string formatted as per the XBee AT/API spec
        /// </summary>
        public override string ToString()
        {
            return ToString(false);
        }

        /// <summary>
        /// Returns an xdigit string formatted as per the XBee AT/API spec
        /// </summary>
        /// <param name="fTargetOnly">Return only the target address, and not the address mode or endpoint</param>
        string ToString(bool fTargetOnly)
        {
            // Output forms are "S=0x1234.8", "L=00:11:22:33:44:55:66:77.8", "G=0x0001",
            // "B=0xFFFD.8" or "B", "O.8" and "N". Parse reads these back.
            string s;
            ulong addr;
            switch (this.mode)
            {
                case AddressingMode.Short:
                    s = string.Format(CultureInfo.InvariantCulture, "0x{0:X4}", this.addr);

                    if (!fTargetOnly)
                    {
                        s = "S=" + s;
                        if (endpoint != null)
                            s += "." + endpoint;
                    }
                    break;
                case AddressingMode.Long:
                    {
                        addr = this.addr;
                        // The lowest byte is written first and each higher byte is prepended with
                        // a colon, so the most significant byte ends up on the left. For example,
                        // 0x0011223344556677 gives "00:11:22:33:44:55:66:77".
                        s = string.Format(CultureInfo.InvariantCulture, "{0:X2}", addr & 0xFF);
                        for (int i = 0; i < 7; i++)
                        {
                            addr >>= 8;
                            s = string.Format(CultureInfo.InvariantCulture, "{0:X2}:", addr & 0xFF) + s;
                        }

                        if (!fTargetOnly)
                        {
                            s = "L=" + s;
                            if (endpoint != null)
                                s += "." + endpoint;
                        }

                        break;
                    }
                case AddressingMode.Group:
                    s = string.Format(CultureInfo.InvariantCulture, "0x{0:X4}", this.addr);

                    if (!fTargetOnly)
                        s = "G=" + s;
                    break;
                case AddressingMode.Broadcast:
                    s = "B";

                    // A zero broadcast value is left out, so "B" parses back to Broadcast() with
                    // addr 0.
                    if (this.addr != 0)
                        s += "=" + string.Format(CultureInfo.InvariantCulture, "0x{0:X4}", this.addr);

                    if (!fTargetOnly)
                    {
                        if (endpoint != null)
                            s += "." + endpoint;
                    }
                    break;
                case AddressingMode.Local:
                    s = "O";
                    if (!fTargetOnly)
                    {
                        if (endpoint != null)
                            s += "." + endpoint;
                    }
                    break;
                case AddressingMode.NotPresent:
                    s = "N";
                    break;
                default:
                    throw new InvalidAddressException("Unsupported addressing mode");
            }

            return s;
        }

        /// <summary>
        /// Parse a string containing an XBee AT/API address 
        /// </summary>
        public static Address Parse(string s)
        {
            // The endpoint follows '.' and the mode letter comes before '='. For example,
            // "S=0x1234.8" splits into "S=0x1234" and "8". byte.Parse throws its own exceptions
            // for an endpoint such as "300".
            if (s.Length == 0)
                throw new InvalidAddressException("Empty address");
            byte? endpoint = null;
            string[] strs = s.Split('.');
            if (strs.Length > 2)
                throw new InvalidAddressException("Address string is not well-formed");
            if (strs.Length == 2)
                endpoint = byte.Parse(strs[1], CultureInfo.InvariantCulture);

            strs = strs[0].Split('=');
            if (strs.Length > 2)
                throw new InvalidAddressException("Address string is not well-formed");
            string addressData = strs[0];


            // The mode must be exactly one character and is case-sensitive, so "l=..." goes to the
            // default case.
            if (addressData.Length != 1) throw new InvalidAddressException("Illegal addressing mode: " + addressData);
            char type = addressData[0];

            switch (type)
            {
                case 'L':
                    if (strs.Length != 2)
                        goto default;
                    // This passes everything after "L=", including any ".endpoint".
                    // ParseLongAddress strips the colons and cuts at the first '.'.
                    if (endpoint != null)
                        return Address.Long(ParseLongAddress(s.Substring(2)), endpoint.Value);
                    else
                        return Address.Long(ParseLongAddress(s.Substring(2)));
                case 'S':
                    if (strs.Length != 2)
                        goto default;
                    // The part after '=' is used here because the endpoint was already split off
                    // at '.'. ParseShortAddress does not remove a ".endpoint" suffix itself.
                    if (endpoint != null)
                        return Address.Short(ParseShortAddress(strs[1]), endpoint.Value);
                    else
                        return Address.Short(ParseShortAddress(s.Substring(2)));
                case 'G':
                    if (strs.Length != 2)
                        goto default;
                    if (endpoint != null)
                        return Address.Group(ParseShortAddress(s.Substring(2)), endpoint.Value);
                    else
                        return Address.Group(ParseShortAddress(s.Substring(2)));
                case 'N':
                    if (strs.Length != 1)
                        goto default;
                    return new Address(AddressingMode.NotPresent);
                case 'O':
                    if (strs.Length != 1)
                        goto default;
                    // The endpoint may be null here. The three-argument constructor then calls the
                    // mode-only SetAddress.
                    return new Address(AddressingMode.Local, null, endpoint);
                case 'B':
                    // "B=0xFFFD" carries a 16-bit broadcast value. A bare "B" leaves it at 0.
                    if (strs.Length != 1)
                        return new Address(AddressingMode.Broadcast, ParseShortAddress(strs[1]), endpoint);
                    else
                        if (endpoint != null)
                            return Address.Broadcast(endpoint.Value);
                        else
                            return Address.Broadcast();
                case 'D':
                case 'M':
                    throw new NotImplementedException();
                default:
                    throw new InvalidAddressException("Address string is not well-formed : " + s);
            }
        }


        /// <summary>
        /// Parse an address in a particular address mode, using a string format specific to that
        /// address mode.
        /// </summary>
        /// <param name="mode">Address mode of this address</param>
        /// <param name="s">The string .e.g "0x1234" or "FEBD0000"</param>
        public static Address Parse(AddressingMode mode, string s)
        {
            // s holds only the target part, with no mode letter or endpoint. For NotPresent,
            // Broadcast and Local its content is ignored, but it must still be non-empty.
            if (s.Length == 0)
                throw new InvalidAddressException("Empty address");
            switch (mode)
            {
                case AddressingMode.Long:
                    return Address.Long(ParseLongAddress(s));
                case AddressingMode.Short:
                    return Address.Short(ParseShortAddress(s));
                case AddressingMode.Group:
                    return Address.Group(ParseShortAddress(s));
                case AddressingMode.NotPresent:
                    return new Address(AddressingMode.NotPresent);
                case AddressingMode.Broadcast:
                    return Address.Broadcast();
                case AddressingMode.Local:
                    return Address.Local();
                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// The address to use for a binding request
        /// </summary>
        public static Address Binding()
        {
            return new Address(AddressingMode.NotPresent);
        }

        /// <summary>
        /// Create a broadcast address.
        /// </summary>
        /// <seealso cref="BroadcastMode"/>
        public static Address Broadcast(BroadcastMode broadcastMode, byte endpoint)
        {
            // The BroadcastMode value is stored as the 16-bit target, which ToString prints after
            // "B=".
            return new Address(AddressingMode.Broadcast, (ulong)broadcastMode, endpoint);
        }

        /// <summary>
        /// Create a broadcast address.
        /// </summary>
        public static Address Broadcast(byte endpoint)
        {
            return new Address(AddressingMode.Broadcast, null, endpoint);
        }

        /// <summary>
        /// Create a broadcast address.
        /// </summary>
        /// <remarks>Broadcast mode defaults to "routers and coordinator"</remarks>
        public static Address Broadcast()
        {
            return new Address(AddressingMode.Broadcast);
        }

        /// <summary>
        /// Create a localhost address.
        /// </summary>
        public static Address Local()
        {
            return new Address(AddressingMode.Local);
        }

        public static Address Short(UInt16 target, byte endpoint)
        {
            return new Address(AddressingMode.Short, target, endpoint);
        }

        public static Address Short(UInt16 target)
        {
            return new Address(AddressingMode.Short, target);
        }

        public static Address Long(UInt64 target, byte endpoint)
        {
            return new Address(AddressingMode.Long, target, endpoint);
        }

        public static Address Long(UInt64 target)
        {
            return new Address(AddressingMode.Long, target);
        }

        public static Address Group(UInt16 target, byte endpoint)
        {
            return new Address(AddressingMode.Group, target, endpoint);
        }

        public static Address Group(UInt16 target)
        {
            return new Address(AddressingMode.Group, target);
        }

        static ulong ParseLongAddress(string s)
        {
            // This removes colons and an "L=" prefix, then drops everything from the first '.',
            // which removes an endpoint suffix. A '.' at index 0 is not cut, so that string fails
            // the length check.
            s = s.Replace(":", "")
                .Replace("L=", "");
            int n = s.IndexOf('.');
            if (n > 0) s = s.Remove(n);

            // Exactly 16 hex digits are required, one pair per byte. "00:11:22:33:44:55:66:77"
            // passes once the colons are removed.
            if (s.Length != 16)
                throw new InvalidAddressException("The long address does not appear to be valid");

            // Parse failures are rethrown as InvalidAddressException, so callers only have to
            // handle one exception type.
            try
            {
                return ulong.Parse(s, NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            }
            catch (FormatException)
            {
                throw new InvalidAddressException("The long address does not appear to be valid");
            }
            catch (OverflowException)
            {
                throw new InvalidAddressException("The long address does not appear to be valid");
            }
        }

        static ushort ParseShortAddress(string s)
        {
            // The input must be "0x" followed by 1 to 4 hex digits, i.e. "0x0" through "0xFFFF",
            // which is 3 to 6 characters. Both "0x" and the hex digits are case-sensitive.
            if (s.Length < 3 || s.Length > 6 || !s.StartsWith("0x", StringComparison.Ordinal))
                throw new InvalidAddressException("The short address does not appear to be valid (" + s + ")");

            s = s.Substring(2);

            try
            {
                return ushort.Parse(s, NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            }
            catch (FormatException)
            {
                throw new InvalidAddressException("The short address does not appear to be valid");
            }
            catch (OverflowException)
            {
                throw new InvalidAddressException("The short address does not appear to be valid");
            }
        }

        public override bool Equals(object obj)
        {
            if (object.ReferenceEquals(this, obj))
                return true;
            var rhs = obj as Address;
            if (rhs == null)
                return false;

            if (this.AddressingMode != rhs.AddressingMode)
                return false;

            // The endpoint never takes part in equality, so S=0x1234.1 equals S=0x1234.2.
            // Broadcasts with different values fail the Target check below.
            if (this.AddressingMode == AddressingMode.Broadcast)
            {
                if (this.addr == rhs.addr)
                    return true;
            }

            // NotPresent and Local compare equal whatever addr holds. This return must come before
            // the Target check, because Target throws for these two modes.
            if (this.AddressingMode == AddressingMode.NotPresent || this.AddressingMode == AddressingMode.Local)
                return true;

            if (this.Target != rhs.Target)
                return false;

            return true;
        }

        public override int GetHashCode()
        {
            // This matches Equals. NotPresent and Local ignore addr, and the endpoint is never
            // hashed.
            if (this.AddressingMode == AddressingMode.NotPresent || this.AddressingMode == AddressingMode.Local)
                return this.mode.GetHashCode();
            return this.mode.GetHashCode() ^ this.addr.GetHashCode();
        }

        public static bool operator ==(Address addr1, Address addr2)
        {
            // Two nulls are equal. The reference check avoids re-entering the operator through a
            // null comparison.
            if (object.ReferenceEquals(addr1, null))
                return object.ReferenceEquals(addr2, null);
            return addr1.Equals(addr2);
        }

        public static bool operator !=(Address addr1, Address addr2)
        {
            return !(addr1 == addr2);
        }
    }
}

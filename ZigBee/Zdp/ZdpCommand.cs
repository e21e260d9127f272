/*
 * Base class for ZDP commands. It holds a cluster id, a sequence number and an optional payload,
 * and uses the same pattern as the ZCL base: MatchHeader, Parse, As<T> and Match, with unset
 * fields acting as wildcards. The payload is null for commands built from values. It is set only
 * by the reader constructor or by Parse from a command that has one. WriteHeaderToPayload writes
 * the sequence number apart from WriteToPayload. The static helpers format lists and compare them
 * without regard to order.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace ZigBee.Zdp
{
    public class ZdpCommand : ZigBeeCommand
    {
        #region Fields

        private ushort? clusterId;
        private byte? sequenceNumber;
        /// <summary>
        /// Stays null unless filled from a reader or copied by Parse; Equals uses that to tell
        /// received commands from value-built ones.
        /// </summary>
        private Payload payload;

        #endregion

        #region Properties

        public ushort ClusterId
        {
            get { return clusterId.Value; }
            set { clusterId = value; }
        }

        public byte SequenceNumber
        {
            get { return sequenceNumber.Value; }
            set { sequenceNumber = value; }
        }

        public Payload Payload
        {
            get { return payload; }
        }

        #endregion

        #region Constructors

        public ZdpCommand()
            : this(null, null)
        {
        }

        /// <summary>
        /// No payload is created, unlike the ZCL base.
        /// </summary>
        public ZdpCommand(ushort? clusterId, byte? sequenceNumber)
        {
            this.clusterId = clusterId;
            this.sequenceNumber = sequenceNumber;
        }

        /// <summary>
        /// Parse reads the source through its property getters, so this throws if the source has no
        /// cluster id or sequence number.
        /// </summary>
        public ZdpCommand(ZdpCommand command)
        {
            Parse(command);
        }

        /// <summary>
        /// The first byte left in the reader is the sequence number and the rest becomes the
        /// payload; an empty reader fails on that first read.
        /// </summary>
        public ZdpCommand(ushort clusterId, PayloadReader reader)
        {
            this.clusterId = clusterId;
            this.sequenceNumber = reader.GetUInt8();
            this.payload = reader.CopyRemaining();
        }

        #endregion

        #region Methods

        public virtual bool MatchHeader(ZdpCommand command)
        {
            return true;
        }

        /// <summary>
        /// Uses the property getters rather than the nullable fields, so unset values on the source
        /// throw instead of being copied as null.
        /// </summary>
        public virtual void Parse(ZdpCommand command)
        {
            this.clusterId = command.ClusterId;
            this.sequenceNumber = command.SequenceNumber;
            this.payload = command.Payload;
        }

        /// <summary>
        /// The header is just the sequence number, and this throws if that is unset.
        /// </summary>
        public virtual void WriteHeaderToPayload(PayloadWriter writer)
        {
            writer.AddUInt8(sequenceNumber.Value);
        }

        public virtual void WriteToPayload(PayloadWriter writer)
        {
            // Do nothing
        }

        /// <summary>
        /// Null on either side counts as a match; for example, a pattern with no sequence number
        /// matches any response on its cluster.
        /// </summary>
        public virtual bool Match(ZdpCommand command)
        {
            if (!Match(this.clusterId, command.clusterId)) return false;
            if (!Match(this.sequenceNumber, command.sequenceNumber)) return false;
            return true;
        }

        #endregion

        #region Object overrides

        /// <summary>
        /// A received command has a payload, and a pattern built from values has none. Comparing
        /// them runs the pattern's Match, such as IeeeAddrResp.Match, which parses the received
        /// command through As before comparing fields.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (object.ReferenceEquals(this, obj)) return true;

            // Cast object to this command type, if it isn't this command type return false
            ZdpCommand command = obj as ZdpCommand;
            if (command == null) return false;

            if (this.payload != null && command.payload == null)
            {
                // Ask the deserialized command if we match us
                return command.Match(this);
            }
            else
            {
                // Ask this command object if we match the other command
                // This is faster if the other command has a payload (which means it's a serialized message)
                return this.Match(command);
            }
        }

        /// <summary>
        /// Only the cluster id and sequence number are shown, followed by the raw payload when
        /// there is one.
        /// </summary>
        public override string ToString()
        {
            ZigBeeCommandString s = new ZigBeeCommandString(this.GetType().Name);
            AddFieldStrings(s, 
                            "clusterId", 
                            "sequenceNumber");
            if (payload != null)
                s.AddField("payload", "{0}", payload.ToString());
            return s.ToString();
        }

        public virtual void AddFieldStrings(ZigBeeCommandString commandString, params string[] fieldIds)
        {
            foreach (string fieldId in fieldIds)
            {
                AddFieldString(commandString, fieldId);
            }
        }

        /// <summary>
        /// Field ids that are not listed add nothing to the string.
        /// </summary>
        public virtual void AddFieldString(ZigBeeCommandString commandString, string fieldId)
        {
            switch (fieldId)
            {
                case "clusterId":
                    commandString.AddField("clusterId", "{0}", this.clusterId);
                    break;
                case "sequenceNumber":
                    commandString.AddField("sequenceNumber", "{0}", this.sequenceNumber);
                    break;
            }
        }

        #endregion

        #region Static

        /// <summary>
        /// Returns null for a null list. Items are formatted with the invariant culture, so [1, 2]
        /// with "{0}" gives "{ 1, 2 }" and an empty list gives "{  }".
        /// </summary>
        public static string ListToString<T>(List<T> list, string format)
        {
            if (list == null) return null;
            List<string> s = new List<string>(list.Count);
            foreach (T item in list)
            {
                s.Add(string.Format(CultureInfo.InvariantCulture, format, item));
            }
            return "{ " + string.Join(", ", s.ToArray()) + " }";
        }

        /// <summary>
        /// Returns the same instance if it is already a T. Otherwise it parses into a new T, or
        /// returns null if MatchHeader rejects the command.
        /// </summary>
        public static T As<T>(ZdpCommand generic) where T : ZdpCommand, new()
        {
            T command = generic as T;
            if (command == null)
            {
                command = new T();
                if (command.MatchHeader(generic))
                    command.Parse(generic);
                else
                    command = null;
            }
            return command;
        }

        /// <summary>
        /// Null on either side counts as a match.
        /// </summary>
        public static bool Match(ZdpStatus? a, ZdpStatus? b)
        {
            return (a == null || b == null) || a.Equals(b);
        }

        /// <summary>
        /// A null list matches anything. Otherwise the lists must hold the same items the same
        /// number of times, in any order: [3, 1] matches [1, 3], but [1, 1, 2] does not match [1,
        /// 2, 2]. Sorted copies are compared, so the inputs keep their order, and T must be
        /// sortable by the default comparer.
        /// </summary>
        public static bool Match<T>(List<T> a, List<T> b)
        {
            if (a == null || b == null) return true;
            if (a.Count != b.Count) return false;
            List<T> a2 = new List<T>(a);
            a2.Sort();
            List<T> b2 = new List<T>(b);
            b2.Sort();
            for (int i = 0; i < a2.Count; i++)
            {
                if (!a2[i].Equals(b2[i])) return false;
            }
            return true;
        }


        #endregion
    }
}

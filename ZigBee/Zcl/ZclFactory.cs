using System.Collections.Generic;
using System.Linq;

namespace ZigBee.Zcl
{
    /// <summary>
    /// The Command held here is a prototype, used only to test headers, and is never handed to
    /// callers.
    /// </summary>
    public abstract class ZclTemplate
    {
        private ZclCommand command;

        public ZclCommand Command { get { return command; } }

        public ZclTemplate(ZclCommand command)
        {
            this.command = command;
        }

        public bool CheckHeader(ZclCommand command)
        {
            return this.Command.MatchHeader(command);
        }

        public abstract ZclCommand NewUsing(ZclCommand command);
    }

    public class ZclTemplate<T> : ZclTemplate
        where T : ZclCommand, new()
    {
        public ZclTemplate()
            : base(new T())
        {
        }

        /// <summary>
        /// Gets a new command using the parsed information
        /// </summary>
        /// <param name="command"></param>
        /// <returns></returns>
        public override ZclCommand NewUsing(ZclCommand command)
        {
            // A fresh instance is created and parsed on each call, so returned commands never
            // share state with the prototype or with each other. Exceptions thrown by Parse reach
            // the caller.
            T newCommand = new T();
            newCommand.Parse(command);
            return newCommand;
        }
    }

    public class ZclFactory
    {
        /// <summary>
        /// Order matters: lookups return the first template whose header accepts the command.
        /// </summary>
        List<ZclTemplate> templates = new List<ZclTemplate>();

        public ZclFactory()
        {
            // Registration order sets precedence. An earlier template whose MatchHeader also
            // accepts a later prototype causes the later one to be dropped.
            Register(new ZclTemplate<Foundation.DefaultResponse>());
            Register(new ZclTemplate<Foundation.ReadAttributes>());
            Register(new ZclTemplate<Foundation.ReadAttributesResponse>());
            Register(new ZclTemplate<Foundation.ReportAttributes>());
            Register(new ZclTemplate<Foundation.WriteAttributes>());
            Register(new ZclTemplate<Foundation.WriteAttributesNoResponse>());
            Register(new ZclTemplate<Foundation.WriteAttributesResponse>());
            Register(new ZclTemplate<BlinkCluster.Blink>());
            Register(new ZclTemplate<IdentifyCluster.Identify>());
            Register(new ZclTemplate<GroupsCluster.AddGroup>());
            Register(new ZclTemplate<GroupsCluster.AddGroupResponse>());
            Register(new ZclTemplate<GroupsCluster.RemoveGroup>());
            Register(new ZclTemplate<GroupsCluster.RemoveGroupResponse>());
            Register(new ZclTemplate<GroupsCluster.RemoveAllGroups>());
            Register(new ZclTemplate<GroupsCluster.GetGroupMembership>());
            Register(new ZclTemplate<GroupsCluster.GetGroupMembershipResponse>());
            Register(new ZclTemplate<CommissioningCluster.RestartDevice>());
            Register(new ZclTemplate<CommissioningCluster.RestartDeviceResponse>());
            Register(new ZclTemplate<AreaAssignmentCluster.GetAreaAssignment>());
            Register(new ZclTemplate<AreaAssignmentCluster.GetAreaAssignmentResponse>());
            Register(new ZclTemplate<MonitorConfigurationCluster.GetAdditionalAreaList>());
            Register(new ZclTemplate<MonitorConfigurationCluster.GetAdditionalAreaListResponse>());
            Register(new ZclTemplate<ScenesCluster.StoreSceneResponse>());
        }


        /// <summary>
        /// Finds the first ZclTemplate which matches the specified command
        /// </summary>
        /// <param name="command"></param>
        /// <returns></returns>
        public ZclTemplate FindMatchingTemplate(ZclCommand command)
        {
            foreach (ZclTemplate template in templates)
            {
                // This is a linear scan, and the first match wins even if later templates would
                // also accept the command.
                if (template.CheckHeader(command)) return template;
            }

            return null;
        }

        /// <summary>
        /// Registers a template so that it will be used to parse commands for
        /// the templates ClusterID, ProfileID, and Command.FrameType.
        /// </summary>
        /// <param name="template"></param>
        public void Register(ZclTemplate template)
        {
            // dont allow duplicate templates
            ZclTemplate prev = FindMatchingTemplate(template.Command);
            // A template is skipped silently, with no error, when an already registered template's
            // MatchHeader accepts its prototype.
            if (prev == null)
            {
                templates.Add(template);
            }
        }

        /// <summary>
        /// Creates a new command from another base command. Tries to Parse 
        /// the base command using Template.Parse(commmand), but falls back to just assigning
        /// the base values to a new ZigBeeCommand.
        /// </summary>
        /// <param name="command"></param>
        /// <returns></returns>
        public ZclCommand NewUsing(ZclCommand command)
        {
            ZclTemplate template = FindMatchingTemplate(command);
            // find the base class and set the values
            if (template == null)
            {
                // Commands with no matching template still come back as a ZclCommand, so this
                // method never returns null.
                return new ZclCommand(command);
            }
            // else use
            return template.NewUsing(command);
        }
    }
}

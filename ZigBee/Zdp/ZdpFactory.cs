/*
 * Turns a generic ZdpCommand into the typed command class whose header it matches. Each template
 * holds a prototype instance, built with the default constructor, whose MatchHeader decides
 * whether a command belongs to that type. FindMatchingTemplate scans the templates in registration
 * order, and the first match wins. NewUsing then builds a fresh instance and parses the command
 * into it. A command that no template claims is wrapped in a plain ZdpCommand.
 */
using System.Collections.Generic;

namespace ZigBee.Zdp
{
    public abstract class ZdpTemplate
    {
        private ZdpCommand command;

        public abstract ZdpCommand NewUsing(ZdpCommand command);

        public ZdpCommand Command { get { return command; } }

        public ZdpTemplate(ZdpCommand command)
        {
            this.command = command;
        }

        /// <summary>
        /// The prototype's MatchHeader does the test, so a template accepts exactly what its type's
        /// MatchHeader accepts.
        /// </summary>
        public bool CheckHeader(ZdpCommand command)
        {
            return Command.MatchHeader(command);
        }
    }

    public class ZdpTemplate<T> : ZdpTemplate where T : ZdpCommand, new()
    {
        public ZdpTemplate()
            : base(new T())
        { }

        public override ZdpCommand NewUsing(ZdpCommand command)
        {
            // A new instance is built for each command, so the prototype is never filled. Parse
            // may still throw MalformedCommandException on a bad payload, and that exception
            // reaches the caller.
            var result = new T();
            result.Parse(command);
            return result;
        }
    }

    public class ZdpFactory
    {
        List<ZdpTemplate> templates = new List<ZdpTemplate>();
        public ZdpFactory()
        {
            Register(new ZdpTemplate<ZigBee.Zdp.Binding.BindReq>());
            Register(new ZdpTemplate<ZigBee.Zdp.Binding.BindResp>());
            Register(new ZdpTemplate<ZigBee.Zdp.Binding.UnbindReq>());
            Register(new ZdpTemplate<ZigBee.Zdp.Binding.UnbindResp>());

            Register(new ZdpTemplate<ZigBee.Zdp.NetworkManagement.MgmtLqiReq>());
            Register(new ZdpTemplate<ZigBee.Zdp.NetworkManagement.MgmtLqiResp>());

			Register(new ZdpTemplate<ZigBee.Zdp.NetworkManagement.MgmtBindReq>());
            Register(new ZdpTemplate<ZigBee.Zdp.NetworkManagement.MgmtBindResp>());
        }

        public ZdpTemplate FindMatchingTemplate(ZdpCommand command)
        {
            foreach (ZdpTemplate template in templates)
            {
                if (template.CheckHeader(command))
                    return template;
            }

            return null;
        }

        public void Register(ZdpTemplate template)
        {
            // Probes the existing templates with the new template's own prototype. If an earlier
            // type already accepts that header, for example the same cluster id, the new template
            // is dropped and the first one registered keeps priority.
            ZdpTemplate existingTemplate = FindMatchingTemplate(template.Command);
            if(existingTemplate == null)
                templates.Add(template);
        }

        public ZdpCommand NewUsing(ZdpCommand command)
        {
            ZdpTemplate template = FindMatchingTemplate(command);
            if(template == null)
                return new ZdpCommand(command);

            return template.NewUsing(command);
        }
    }
}

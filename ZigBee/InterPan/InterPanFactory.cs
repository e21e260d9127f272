using System.Collections.Generic;
using System.Linq;

namespace ZigBee.InterPan
{
    /// <summary>
    /// This abstract class is the base class for INTER-PAN command templates.
    ///
    /// The purpose of a template class is to recognize incoming commands and
    /// provide a "NewUsing(_:)" method that creates an InterPanCommand subclass
    /// initialized using the supplied InterPanCommand.
    /// </summary>
    public abstract class InterPanTemplate
    {
        /// <summary>
        /// A create-only InterPanCommand instance, used to perform
        /// template filtering.
        /// </summary>
        private InterPanCommand command;   // This is the create-only prototype command instance

        /// <summary>
        /// Return an InterPanCommand that corresponds to "command."
        /// 
        /// Primarily designed to accept incoming InterPanCommand objects,
        /// create an InterPan command subclass (e.g. ScanRequest) and initialize
        /// the subclass using the command's contents.
        /// </summary>
        /// <param name="command">The InterPanCommand to copy</param>
        /// <returns>An InterPanCommand subclass</returns>
        public abstract InterPanCommand NewUsing(InterPanCommand command);

        /// <summary>
        /// Return the create-only command instance.  This is used to match
        /// incoming commands.
        /// </summary>
        public InterPanCommand Command { get { return command; } }

        /// <summary>
        /// Create a new InterPan command template.
        /// 
        /// Primarily intended for internal use.
        /// </summary>
        /// <param name="command"></param>
        public InterPanTemplate(InterPanCommand command)
        {
            // The prototype must not be null, because CheckHeader calls MatchHeader on it.
            this.command = command;
        }

        /// <summary>
        /// Determine if a command matches the template by comparing the generic
        /// InterPan header information.
        /// </summary>
        /// <param name="command"></param>
        public bool CheckHeader(InterPanCommand command)
        {
            // The prototype is the receiver and the incoming command is the argument, so header
            // matching follows the prototype's MatchHeader.
            return Command.MatchHeader(command);
        }
    }

    /// <summary>
    /// This templated class is the template class for a specific InterPan
    /// command type.
    /// 
    /// Creating a matching template and using it is a common operation, so
    /// this class creates both using the template parameter.  For example:
    /// 
    ///     var template = new InterPanTemplate<ScanRequest>();  
    /// </summary>
    public class InterPanTemplate<T> : InterPanTemplate where T : InterPanCommand, new()
    {
        /// <summary>
        /// The prototype is created once per template through T's parameterless constructor, which
        /// the new() constraint requires.
        /// </summary>
        public InterPanTemplate()
            : base(new T())
        {}

        /// <summary>
        /// Create an instance of the associated InterPan subclass and initialize
        /// it with the contents of the provided InterPanCommand.
        /// </summary>
        /// <param name="command">The InterPanCommand whose contents to use</param>
        public override InterPanCommand NewUsing(InterPanCommand command)
        {
            // A fresh T is built on every call, so the shared prototype in Command is never filled
            // with incoming data.
            var temp = new T();
            temp.Parse(command);
            return temp;
        }
    }

    /// <summary>
    /// InterPanFactory manages InterPanTemplate subclasses and uses each
    /// template's header matching to find the correct template.
    /// </summary>
    public class InterPanFactory
    {
        /// <summary>
        /// A list of InterPanTemplate subclasses, searched in registration order.
        /// </summary>
        private List<InterPanTemplate> templates = new List<InterPanTemplate>();

        /// <summary>
        /// Create a new InterPanFactory with all the known templates registered.
        /// </summary>
        public InterPanFactory()
        {
            // Register all the known templates.
            Register(new InterPanTemplate<ScanRequest>());
            // Order matters here: matching is first-wins and Register skips headers already
            // covered.
            Register(new InterPanTemplate<ScanResponse>());
            Register(new InterPanTemplate<NetworkJoinRouterRequest>());
            Register(new InterPanTemplate<NetworkJoinRouterResponse>());
            Register(new InterPanTemplate<DeviceInfoRequest>());
            Register(new InterPanTemplate<DeviceInfoResponse>());
        }

        /// <summary>
        /// Find an InterPanTemplate in the factory list that matches the provided
        /// InterPanCommand.
        /// </summary>
        /// <param name="command">The InterPanCommand being parsed</param>
        /// <returns>The matching InterPanTemplate, or null if none exists.</returns>
        public InterPanTemplate FindMatchingTemplate(InterPanCommand command)
        {
            // Scans in registration order and returns the first match, so an earlier template wins
            // over any later one whose header also matches. With no templates registered, or no
            // match, the result is null.
            foreach (InterPanTemplate template in templates)
                if (template.CheckHeader(command))
                    return template;
            return null;
        }

        /// <summary>
        /// Register the InterPanTemplate subclass in the factory's template
        /// list.
        /// 
        /// If a template already exists with the same header value, the new
        /// template is not inserted.
        /// </summary>
        /// <param name="template">The InterPanTemplate to register.</param>
        public void Register(InterPanTemplate template)
        {
            // The new template's own prototype is used as the probe. If any registered template
            // already matches that header, the new one is dropped without notice, so a later
            // registration can never replace an earlier one.
            var existing = FindMatchingTemplate(template.Command);
            if (existing == null)
                templates.Add(template);
        }

        /// <summary>
        /// Return an instance of an InterPanCommand subclass whose type matches
        /// the provided InterPanCommand instance.
        /// 
        /// Used to create InterPan subclasses from decoded InterPanCommand
        /// objects.
        /// </summary>
        /// <param name="command">The incoming command</param>
        /// <returns>An InterPanCommand sublass that corresponds to the command</returns>
        public InterPanCommand NewUsing(InterPanCommand command)
        {
            var template = FindMatchingTemplate(command);
            // Unknown commands still yield a result: a plain InterPanCommand built from the
            // incoming one. This method therefore never returns null for a non-matching command.
            if (template == null)
                return new InterPanCommand(command);
            return template.NewUsing(command);
        }
    }
}

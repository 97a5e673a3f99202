using System.Collections.Generic;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;

namespace CYDAVIK.Core.V1.Doodle
{
    /// <summary>
    /// Starts the activity on the active document: StartActivityOC first, so the views it makes (the
    /// toolbox) get the model's start-of-document commands that follow.
    /// </summary>
    public class StartActivityIC : InputCommand
    {
        protected override List<OutputCommand> Execute(Model model)
        {
            List<OutputCommand> result = new List<OutputCommand>();
            result.Add(new StartActivityOC(model.activeDocument));
            result.AddRange(model.GetStartDocumentCommands());
            return result;
        }
    }
}

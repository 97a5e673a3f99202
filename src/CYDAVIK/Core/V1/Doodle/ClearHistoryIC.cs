/*
 * Acts on whichever document the model holds as active and yields no output commands.
 */
using System.Collections.Generic;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;

namespace CYDAVIK.Core.V1.Doodle
{
    /// <summary>
    /// Empties the active document's undo history.
    /// </summary>
    public class ClearHistoryIC : InputCommand
    {
        protected override List<OutputCommand> Execute(Model model)
        {
            model.activeDocument.ClearHistory();
            // An empty list, not null, stands for no output commands.
            return new List<OutputCommand>();
        }
    }
}

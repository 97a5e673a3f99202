/*
 * Declares a command type that derives from SynapseCommand and adds no members.
 */
namespace CYDAVIK.Core.V1.Scenes
{
  using UnityEngine;
  using CYDAVIK.Core.Synapse.V1;

  public class LoadBlankAndHideWebviewSC : SynapseCommand
  {
  }
}

/*
 * Command carrying whether a server connection is available, fixed at construction.
 */
namespace CYDAVIK.Core.Synapse.V1
{
  public class ServerConnectionSC : SynapseCommand
  {
    public bool m_hasConnection;

    public ServerConnectionSC(bool hasInternet)
    {
      m_hasConnection = hasInternet;
    }
  }
}

// Stand-in for the SRDebugger asset: its in-app debug panel is only shown or hidden, and nothing is drawn.
using UnityEngine;

public static class SRDebug
{
    public static IDebugService Instance { get; private set; }

    public static void Init()
    {
        if (Instance == null)
        {
            Instance = new DebugService();
        }
    }

    sealed class DebugService : IDebugService
    {
        public bool IsDebugPanelVisible { get; private set; }

        public void ShowDebugPanel()
        {
            IsDebugPanelVisible = true;
        }

        public void HideDebugPanel()
        {
            IsDebugPanelVisible = false;
        }
    }
}

public interface IDebugService
{
    bool IsDebugPanelVisible { get; }
    void ShowDebugPanel();
    void HideDebugPanel();
}

namespace SRDebugger
{
    // The component of the "SRDebugger.Init" prefab: it starts the debugger service.
    public class SRDebuggerInit : MonoBehaviour
    {
        void Awake()
        {
            SRDebug.Init();
        }
    }
}

using System.Collections.Generic;

namespace CYDAVIK.Core.V1.Frameworks.MonoMVC
{
	/// <summary>
	/// A document with its undo history: the commands before the history position are applied, the
	/// ones after it were undone and can be redone.
	/// </summary>
	public class Document
	{
		private readonly List<InputCommand> m_history = new List<InputCommand>();
		private int m_historyPosition;

		public bool canUndo
		{
			get { return m_historyPosition > 0; }
		}

		public bool canRedo
		{
			get { return m_historyPosition < m_history.Count; }
		}

		/// <summary>
		/// A new command drops the undone ones after the history position.
		/// </summary>
		public void AddCommandToHistory(InputCommand command)
		{
			m_history.RemoveRange(m_historyPosition, m_history.Count - m_historyPosition);
			m_history.Add(command);
			m_historyPosition = m_history.Count;
		}

		public void ClearHistory()
		{
			m_history.Clear();
			m_historyPosition = 0;
		}

		/// <summary>
		/// The command to undo, or null when there is none.
		/// </summary>
		public InputCommand StepBack()
		{
			return canUndo ? m_history[--m_historyPosition] : null;
		}

		/// <summary>
		/// The command to redo, or null when there is none.
		/// </summary>
		public InputCommand StepForward()
		{
			return canRedo ? m_history[m_historyPosition++] : null;
		}
	}
}

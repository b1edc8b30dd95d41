/*
 * Keeps two stacks of ICommand, with the last element as the top, and wires the undo and redo
 * buttons to move the top command from one stack to the other. Exe runs a command and pushes it.
 * Every change ends in UpdateButton, which shows each button only while its stack is non-empty.
 */
using System.Collections.Generic;

namespace Deck2 {
	/// <summary>
	/// デッキ編集の操作の履歴（元に戻す・やり直すボタンは戻せるときだけ出す）.
	/// </summary>
	public class UndoRedoStack {
		private List<ICommand>	_undo_list = new List<ICommand>();
		private List<ICommand>	_redo_list = new List<ICommand>();
		private ButtonAction	_btn_undo;
		private ButtonAction	_btn_redo;

		public UndoRedoStack(ButtonAction a_btn_undo, ButtonAction a_btn_redo) {
			_btn_undo = a_btn_undo;
			_btn_redo = a_btn_redo;
			_btn_undo.SetActionFunction(() => Move(_undo_list, _redo_list, true));
			_btn_redo.SetActionFunction(() => Move(_redo_list, _undo_list, false));
			UpdateButton();
		}

		/// <summary>
		/// 実行して履歴に積む（やり直しは捨てる）.
		/// </summary>
		public void Exe(ICommand a_command) {
			a_command.Do();
			_undo_list.Add(a_command);
			// A new command starts a new branch, so the redo history is dropped: after Exe A, Exe
			// B, undo, Exe C, the undo stack is [A, C] and the redo stack is empty.
			_redo_list.Clear();
			UpdateButton();
		}

		public void Clear() {
			_undo_list.Clear();
			_redo_list.Clear();
			UpdateButton();
		}

		private void Move(List<ICommand> a_from, List<ICommand> a_to, bool a_is_undo) {
			// Assumes a_from is non-empty; UpdateButton hides the calling button otherwise.
			ICommand command = a_from[a_from.Count - 1];
			a_from.Remove(command);
			if (a_is_undo) {
				command.Undo();
			} else {
				command.Redo();
			}
			a_to.Add(command);
			UpdateButton();
		}

		private void UpdateButton() {
			_btn_undo.SetVisible(_undo_list.Count > 0);
			_btn_redo.SetVisible(_redo_list.Count > 0);
		}
	}
}

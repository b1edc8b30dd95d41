/*
 * Holds ICommand implementations for the team editors' undo/redo history. Each command snapshots
 * what it needs at construction and calls back into its manager. Do applies the change, Redo
 * restores the selection state the manager reads and repeats Do, and Undo replays the inverse
 * through the same manager methods. The swap commands rely on the manager holding a pending swap
 * target before ExeSwapDeckChara runs.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.EventSystems;
using Deck2;
using static GameLib.StdChara;
using static ObjectIcon;

namespace Team
{
    public class UndoRedoCommand
    {
        /// <summary>
        /// Records both ends of a swap. Do assumes the manager's pending target is already the
        /// partner slot, which holds on the first run. Redo re-targets the partner before swapping,
        /// and Undo targets the original slot and swaps from the partner's side.
        /// </summary>
        public class SetDeckUndoRedo : ICommand
        {
            TeamSelectManager _root;

            int _deckNum;
            int _swapDeckNum;
            bool _isBench;
            bool _swapIsBench;
            bool _isPositionChange;

            public SetDeckUndoRedo(TeamSelectManager root, int deck_num,bool is_bench ,int swap_deck_num, bool swap_is_bench, bool is_position_change)
            {
                _root = root;
                _deckNum = deck_num;
                _swapDeckNum = swap_deck_num;
                _isBench = is_bench;
                _swapIsBench = swap_is_bench;
                _isPositionChange = is_position_change;

            }

            public void Do()
            {
                _root.ExeSwapDeckChara(_deckNum,_isBench, _isPositionChange);

            }

            public void Redo()
            {
                // Resets selection and cursor, then points the pending swap target at the recorded
                // partner, so the replay does not depend on whatever the user selected since.
                _root.SetSelectMemberNum();
                _root.SetSelectDeckCursor();
                _root.SetChangeCharaDeckNum(_swapDeckNum);
                _root.SetChangeCharaIsBench(_swapIsBench);
                Do();

            }

            public void Undo()
            {
                _root.SetSelectMemberNum();
                _root.SetSelectDeckCursor();
                _root.SetChangeCharaDeckNum(_deckNum);
                _root.SetChangeCharaIsBench(_isBench);
                // Swapping back from the partner's side, with the original slot as target, returns
                // both characters to where they were.
                _root.ExeSwapDeckChara(_swapDeckNum, _swapIsBench,_isPositionChange);
            }
        }

        public class ListInDeckUndoRedo : ICommand
        {
            TeamSelectManager _root;

            CharaDataEx _charaData;
            CharaDataEx _undoCharaData;

            int _deckNum;
            int _index;

            TeamSelectManager.SELECT_DECK_TYPE _selectDeckType;

            public ListInDeckUndoRedo(TeamSelectManager root, CharaDataEx chara_data, int deck_num, int index, TeamSelectManager.SELECT_DECK_TYPE type)
            {
                _root = root;
                _charaData = chara_data;
                _deckNum = deck_num;
                _index = index;
                _selectDeckType = type;

                // Snapshots the character in the slot when the command is built. The command must
                // therefore be constructed before the change is applied.
                _undoCharaData = _root.GetDeckCharaDataFromDeckNum(_deckNum);
            }

            public void Do()
            {
                _root.ExeChangeDeckChara(_charaData, _index, _deckNum, _selectDeckType);

                _root.SetSelectDetail();
            }

            public void Redo()
            {
                Do();

            }

            public void Undo()
            {
                _root.ExeChangeDeckChara(_undoCharaData, _index, _deckNum, _selectDeckType);
                _root.SetSelectDetail();
            }
        }

        public class AutoEdit : ICommand
        {
            TeamSelectManager _root;

            int _editId;

            DeckData _undoDeckData;
            List<int> _memberList;

            public AutoEdit(TeamSelectManager root, int edit_id,DeckData deck_data)
            {
                _root = root;
                _editId = edit_id;

                // _undoDeckData ends up as the caller's object. The snapshot Undo actually relies
                // on is the copied member id list below.
                _undoDeckData = new DeckData();
                _undoDeckData = deck_data;

                // Copying the ids means later edits to the deck's own list do not change what Undo
                // restores.
                _memberList = new List<int>(_undoDeckData._member_list);
            }

            public void Do()
            {
                _root.ExeAutoDeck(_editId);
            }

            public void Redo()
            {
                Do();
            }

            public void Undo()
            {
                _root.ExeUndoAutoDeck(_memberList);

            }
        }

        /// <summary>
        /// Also restores the half-time change counter: Redo sets it to the count after the swap and
        /// Undo to the count before. Undo passes true as ExeSwapDeckChara's third argument where Do
        /// passes false.
        /// </summary>
        public class SetDeckHarfTimeUndoRedo : ICommand
        {
            HarfTimeEditManager _root;

            int _deckNum;
            int _swapDeckNum;
            bool _isBench;
            bool _swapIsBench;

            int _beforeCnt;
            int _afterCnt;

            public SetDeckHarfTimeUndoRedo(HarfTimeEditManager root, int deck_num, bool is_bench, int swap_deck_num, bool swap_is_bench,int before_cnt,int after_cht)
            {
                _root = root;
                _deckNum = deck_num;
                _swapDeckNum = swap_deck_num;
                _isBench = is_bench;
                _swapIsBench = swap_is_bench;

                _beforeCnt = before_cnt;
                _afterCnt = after_cht;
            }

            public void Do()
            {
                _root.ExeSwapDeckChara(_deckNum, _isBench, false);

            }

            public void Redo()
            {
                _root.SetChangeCnt(_afterCnt);

                _root.SetSwapDeckNum(_swapDeckNum);
                _root.SetSwapBenchFlg(_swapIsBench);

                Do();

                _root.SetSelectDetail();
            }

            public void Undo()
            {
                _root.SetChangeCnt(_beforeCnt);

                _root.SetSwapDeckNum(_deckNum);
                _root.SetSwapBenchFlg(_isBench);

                _root.ExeSwapDeckChara(_swapDeckNum, _swapIsBench, true);

                _root.SetSelectDetail();

            }
        }

        public class HarfTimeResetDeck : ICommand
        {
            HarfTimeEditManager _root;

            List<CharaDataEx> _undoDeckData;
            List<CharaDataEx> _undoBenchData;

            int _beforeCnt;
            List<bool> _changeFlgList;

            public HarfTimeResetDeck(HarfTimeEditManager root, List<CharaDataEx> deck_data, List<CharaDataEx> bench_data,int before_cnt,List<bool> change_flg_list)
            {
                _root = root;
                // Copying the lists keeps the snapshot independent of later edits to the manager's
                // lists. The CharaDataEx objects themselves are shared, not copied.
                _undoDeckData = new List<CharaDataEx>(deck_data);
                _undoBenchData = new List<CharaDataEx>(bench_data);

                _beforeCnt = before_cnt;
                _changeFlgList = new List<bool>(change_flg_list);


            }

            public void Do()
            {
                _root.ExeResetDeckData();
            }

            public void Redo()
            {
                Do();
            }

            public void Undo()
            {
                // Undo hands back deck, bench, change count and per-member change flags together,
                // so they are restored as one consistent state.
                _root.ExeUndoResetDeck(_undoDeckData,_undoBenchData,_beforeCnt, _changeFlgList);

            }
        }


    }
}

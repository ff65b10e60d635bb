/*
 * GameMode with no overrides; rewarded video offers are refused in this mode.
 */
using DominoLogic;

namespace DominoLogic {
    public class GameModeBlock : GameMode {
        public GameModeBlock(IGameLogicHandler handler) : base(handler) {

        }
    }
}

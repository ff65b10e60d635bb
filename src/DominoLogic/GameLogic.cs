/*
 * Runs a domino game made of matches. CreateGame sets rules, builds players and starts the first
 * match. Each match makes a fresh full tile set, shuffles it into a boneyard, deals hands, builds
 * a new board and asks the subclass for the first player. In a turn the current player may draw
 * from the boneyard; PlayTurn then places one tile and marks the turn in progress until the
 * subclass calls FinishTurn, which moves to the next player in a cycle. Team scores accumulate in
 * TeamScore. State changes are reported to one handler that the board and players share.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using FullSerializer;

namespace DominoLogic
{
    public class GameLogicException : Exception
    {
        public GameLogicException(string text) : base(text)
        {
        }
    }

    public abstract class GameLogic
    {
        public static readonly List<Tile> EmptySet = new List<Tile>();

        public List<Player> Players { get; private set; }
        public List<Tile> Set { get; private set; }
        public List<Tile> Boneyard { get; private set; }

        public Board Board { get; private set; }

        public int CurrenPlayerIndex { get; private set; }
        /// <summary>
        /// Must be true before StartMatch; set by CreateGame and cleared by FinishGame.
        /// </summary>
        public bool IsGameInPorgress { get; private set; }
        /// <summary>
        /// True from PlayTurn until FinishTurn; it blocks drawing and a second play in the same
        /// turn.
        /// </summary>
        public bool IsTurnInProgress { get; private set; }
        public bool IsMatchInProgress { get; private set; }

        public int GoalScores { get; private set; }
        public int NumberOfTilesPerPlayer { get; private set; }
        public bool IsSpinnerAllowed { get; private set; }
        public bool IsFirstTurnOnGame { get; protected set; }
        /// <summary>
        /// Holds -1 when no match has been finished since the game began or ended.
        /// </summary>
        public int WinnerFromLastMatch { get; protected set; }

        /// <summary>
        /// Left out of serialization, so a restored game needs SetHandler before use.
        /// </summary>
        [fsIgnore]
        public IGameLogicHandler Handler { get; private set; }
        public Dictionary<int, int> TeamScore { get; private set; }

        protected abstract int GetFirstPlayerInMatch();

        public GameLogic(IGameLogicHandler handler)
        {
            this.Handler = handler;
            Players = null;
            Set = null;
            Boneyard = null;
            Board = null;

            TeamScore = new Dictionary<int, int>();
            CurrenPlayerIndex = 0;
            IsTurnInProgress = false;
            IsMatchInProgress = false;
            WinnerFromLastMatch = -1;
        }

        /// <summary>
        /// The board and each player hold their own handler reference, so all are updated here
        /// along with this object.
        /// </summary>
        public void SetHandler(IGameLogicHandler handler)
        {
            this.Handler = handler;

            if (this.Board != null)
            {
                this.Board.SetHandler(handler);
            }

            if (this.Players != null)
            {
                foreach (var player in this.Players)
                {
                    player.SetHandler(handler);
                }
            }
        }

        /// <summary>
        /// The goal score is only stored here; comparing scores against it is left to subclasses.
        /// </summary>
        protected void CreateGame(int goalScores, int numberOfPlayers, int numberOfTilesPerPlayer, bool isSpinnerAllowed)
        {
            this.GoalScores = goalScores;
            this.NumberOfTilesPerPlayer = numberOfTilesPerPlayer;
            this.IsSpinnerAllowed = isSpinnerAllowed;
            this.IsFirstTurnOnGame = true;
            // Clearing scores here means a new game never inherits totals from a previous one.
            this.TeamScore.Clear();

            CreatePlayers(numberOfPlayers);
            IsGameInPorgress = true;
            StartMatch();
        }

        public virtual void StartMatch()
        {
            if (!IsGameInPorgress)
            {
                throw new GameLogicException("You can't start match if game wasn't created!");
            }

            // creating 28 tiles set
            CreateDoubleSixSet();
            // A new board and boneyard each match discard all tiles from the previous match.
            CreateBoneyardFromSet();
            CreateBoard(IsSpinnerAllowed);
            // Dealing comes after the boneyard is built because hands are drawn from it.
            GiveTilesToPlayers(NumberOfTilesPerPlayer);
            IsMatchInProgress = true;
            IsTurnInProgress = false;
            // Set before the handler calls so OnNextTurn gets the right current player.
            CurrenPlayerIndex = GetFirstPlayerInMatch();
            Handler.OnMatchStart();
            Handler.OnNextTurn(null, GetCurrentPlayer());
        }

        protected virtual void FinishMatch(int betterTeam)
        {
            IsMatchInProgress = false;
            IsTurnInProgress = false;
            // The player whose turn is current when the match ends is stored as the winner,
            // separate from the team passed to the handler.
            WinnerFromLastMatch = CurrenPlayerIndex;
            Handler.OnMatchFinish(betterTeam);
        }

        protected virtual void FinishGame(int winningTeam, GameFinishedReason reason)
        {
            IsGameInPorgress = false;
            IsMatchInProgress = false;
            IsTurnInProgress = false;
            WinnerFromLastMatch = -1;
            Handler.OnGameFinish(winningTeam, reason);
        }

        /// <summary>
        /// Draws are only allowed before the tile is played; isRewarded moves the tile to the hand
        /// without raising the take event.
        /// </summary>
        public virtual void TakeTileFromBoneyard(Tile tile, bool isRewarded = false)
        {
            if (IsTurnInProgress)
            {
                throw new GameLogicException("You can't take tile after playing turn!");
            }

            if (!IsMatchInProgress)
            {
                throw new GameLogicException("You can't take tile if match hasn't been started!");
            }

            if (!this.Boneyard.Contains(tile))
            {
                throw new GameLogicException("Boneyard doesn't contain such tile " + tile);
            }

            this.Boneyard.Remove(tile);

            var currentPlayer = GetCurrentPlayer();
            currentPlayer.AddTileFromBoneyard(tile);

            if (!isRewarded)
            {
                Handler.OnTakeTileFromBoneyard(currentPlayer, tile);
            }
        }

        /// <summary>
        /// Play requires the tile in the current player's hand; it is removed from the hand only
        /// after the board accepts it.
        /// </summary>
        public virtual void PlayTurn(TileConnector onTileConnector, Tile putTile)
        {
            if (IsTurnInProgress)
            {
                throw new GameLogicException("You have to finish current turn before doing another one!");
            }

            if (!IsMatchInProgress)
            {
                throw new GameLogicException("You can't play turn if match hasn't been started!");
            }

            var currentPlayer = GetCurrentPlayer();
            if (!currentPlayer.HasTile(putTile))
            {
                throw new GameLogicException("Player doesn't have such tile");
            }

            // Set before placing so the turn counts as played; only FinishTurn clears it.
            IsTurnInProgress = true;

            this.Board.PutTile(onTileConnector, putTile);
            currentPlayer.TakeFromHand(putTile);
        }

        protected void FinishTurn()
        {
            if (!IsMatchInProgress)
            {
                throw new GameLogicException("You can't finish turn if match hasn't been started!");
            }

            int lastPlayerIndex = CurrenPlayerIndex;
            IsTurnInProgress = false;
            // Wraps to the first player. Example: four players, index 3 becomes 4, then 0.
            CurrenPlayerIndex += 1;

            if (CurrenPlayerIndex >= Players.Count)
            {
                CurrenPlayerIndex = 0;
            }

            // After any finished turn, later matches in the same game no longer force the highest
            // tile on an empty board.
            IsFirstTurnOnGame = false;

            Handler.OnNextTurn(Players[lastPlayerIndex], Players[CurrenPlayerIndex]);
        }

        protected void AddScore(int team, int scores)
        {
            // A team gets an entry on its first score; later scores add to it.
            if (TeamScore.ContainsKey(team))
            {
                TeamScore[team] += scores;
            }
            else
            {
                TeamScore.Add(team, scores);
            }
        }

        public List<Tile> GetPlayableTilesForTurn(Player player)
        {
            // On an empty board the opening turn of the game allows only the highest double or
            // tile; later matches allow the whole hand.
            if (Board.IsBoardEmpty())
            {
                if (IsFirstTurnOnGame)
                {
                    return new List<Tile> { GetHighestDoubleOrTile(player) };
                }

                return player.Hand;
            }

            // Otherwise a tile is playable when it carries a value equal to one of the open tail
            // values.
            return TileHelper.FindTilesWithValues(player.Hand, Board.GetTailConnectorValues()).ToList();
        }

        /// <summary>
        /// Any double beats any non-double; among each group the larger FullValue wins and ties
        /// keep the earlier tile. Example: hand (1,1) and (5,6) gives (1,1). An empty hand gives
        /// null.
        /// </summary>
        public Tile GetHighestDoubleOrTile(Player player)
        {
            Tile highestDouble = null;
            Tile highestTile = null;

            foreach (var tile in player.Hand)
            {
                if (tile.IsDouble)
                {
                    if (highestDouble == null || highestDouble.FullValue < tile.FullValue)
                    {
                        highestDouble = tile;
                    }
                }
                else if (highestTile == null || highestTile.FullValue < tile.FullValue)
                {
                    highestTile = tile;
                }
            }

            if (highestDouble != null)
            {
                return highestDouble;
            }

            return highestTile;
        }

        public bool IsPlayersTurn(Player player)
        {
            if (player == null)
            {
                throw new ArgumentException("Player can't be null!");
            }
            return GetCurrentPlayer() == player;
        }

        public Player GetCurrentPlayer()
        {
            return Players[CurrenPlayerIndex];
        }

        public virtual int GetTeamScore(int team)
        {
            var score = 0;
            // TryGetValue writes 0 for a team with no entry, so unscored teams report 0.
            TeamScore.TryGetValue(team, out score);
            return score;
        }

        public List<Player> GetTeammates(int team)
        {
            return Players.FindAll(i => i.Team == team);
        }

        public virtual int GetTeamHandsValue(int team)
        {
            var players = GetTeammates(team);
            return players.Sum(i => i.GetHandValue());
        }

        public int GetTeamHandsValuesDiff()
        {
            var team0Hands = GetTeamHandsValue(team: Team.Team0);
            var team1Hands = GetTeamHandsValue(team: Team.Team1);
            // Absolute difference, so the order of teams does not matter. Example: hand totals 12
            // and 5 give 7.
            return Math.Abs(team0Hands - team1Hands);
        }

        private void CreateDoubleSixSet()
        {
            Set = new List<Tile>();
            // Each value pair is added once with left not above right, so (2,5) exists but (5,2)
            // does not.
            for (int left = Tile.MinDots; left <= Tile.MaxDots; ++left)
            {
                for (int right = left; right <= Tile.MaxDots; ++right)
                {
                    Set.Add(new Tile(left, right));
                }
            }
        }

        private void CreatePlayers(int numberOfPlayers)
        {
            Players = new List<Player>();

            for (var i = 0; i < numberOfPlayers; i++)
            {
                int team = DeterminePlayerTeam(i, numberOfPlayers);
                var player = new Player(Handler, team);
                Players.Add(player);
            }
        }

        private void CreateBoneyardFromSet()
        {
            // A copy, so removing tiles from the boneyard leaves Set intact.
            Boneyard = new List<Tile>(Set);
            Boneyard.Shuffle();
        }

        private void CreateBoard(bool isSpinnerAllowed)
        {
            Board = new Board(Handler);
            Board.IsSpinnerAllowed = isSpinnerAllowed;
        }

        private void GiveTilesToPlayers(int numberOfTiles)
        {
            foreach (var player in Players)
            {
                player.SetNewHand(TakeRandomTilesFromBoneyard(numberOfTiles));
            }
        }

        private List<Tile> TakeRandomTilesFromBoneyard(int numberOfTiles)
        {
            var result = new List<Tile>();

            for (var i = 0; i < numberOfTiles; i++)
            {
                // Stops early when the boneyard runs out, so a hand may be shorter than requested.
                if (Boneyard.Count == 0)
                {
                    break;
                }

                var randIndex = UnityEngine.Random.Range(0, Boneyard.Count);
                var tile = Boneyard[randIndex];
                result.Add(tile);
                Boneyard.Remove(tile);
            }

            return result;
        }

        private int DeterminePlayerTeam(int playerIndex, int numberOfPlayers)
        {
            // Teams alternate by seat. Example: four players give seats 0 and 2 to Team0 and seats
            // 1 and 3 to Team1.
            return (playerIndex % 2 == 0) ? Team.Team0 : Team.Team1;
        }
    }
}

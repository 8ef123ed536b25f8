using System.Collections.Generic;
using PRIREREN.Enums;
using PRIREREN.SubUnits;
using PRIREREN.Items;

namespace PRIREREN
{
	/// <summary>
	/// Result of one play. For each token type it holds the pace indexes of the wipes.
	/// </summary>
	public abstract class PlayResult
	{
		public int MaxAlignment;
		 // For each token color (TokenBase.TokenType), the list of hit pace wips the tokens (as PuzzleState.Move.PuzzlePace)
		public IDictionary<TokenType, IList<int>> WipesForToken = new Dictionary<TokenType, IList<int>>();
		
		// Prefilled with all possible types
		public PlayResult(TokenType[] allTypes)
		{
			// Every type in allTypes gets an empty list, so a lookup by one of those types finds
			// an entry even when nothing was wiped.
			foreach(TokenType type in allTypes)
			{
				WipesForToken[type] = new List<int>();
			}	
		}
	}

	public class FightingPlayResult : PlayResult
	{
		public IDictionary<SubUnit, float> SubUnitPower = new Dictionary<SubUnit, float>();
		public IDictionary<Item, float> ItemPower = new Dictionary<Item, float>();
		
		// Prefilled with all possible types
		public FightingPlayResult(TokenType[] allTypes) : base(allTypes)
		{
		}
	}

	public class EventPlayResult : PlayResult
	{
		/// <summary>
		/// Not prefilled, unlike WipesForToken, so a token type may be missing.
		/// </summary>
		public IDictionary<TokenType, float> GaugesPercent = new Dictionary<TokenType, float>();
		
		// Prefilled with all possible types
		public EventPlayResult(TokenType[] allTypes) : base(allTypes)
		{
		}
	}
	
	public class SearchPlayResult : PlayResult
	{
		public int KeysFound;
		
		// Prefilled with all possible types
		public SearchPlayResult(TokenType[] allTypes) : base(allTypes)
		{
		}
	}
}

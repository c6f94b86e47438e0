
/*
 * Card queries that PackFactory uses to decide whether a card may still be drawn for a player.
 */
namespace ValidationAndParsing
{
	public interface ICardDataProvider
	{
		int GetMaxForCard(string cardId);

		bool IsPveAwardable(string cardId);
	}
}

/// <summary>
/// Card suits by the letter that follows the rank in a card code, e.g. "AS".
/// </summary>
public enum PokerCardSuit
{
	S,
	D,
	H,
	C
}

/// <summary>
/// Player moves; the names go to the server as text.
/// </summary>
public enum PlayerAction
{
	chaal,
	pack,
	show,
	sideshow
}

/// <summary>
/// result.type of a failed version pre-check.
/// </summary>
public enum PreCheckAPITypes
{
	update,
	blocked
}

/// <summary>
/// Called with the stars a player picks on the rating panel, just before ratingClose.
/// </summary>
public delegate void OnRatingOkBtnClick(int starCount);

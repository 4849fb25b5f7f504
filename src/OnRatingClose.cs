/// <summary>
/// Called when the rating panel closes, by its close button or after a star rating.
/// </summary>
public delegate void OnRatingClose();

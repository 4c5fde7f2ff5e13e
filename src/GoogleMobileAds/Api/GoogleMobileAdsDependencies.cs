namespace GoogleMobileAds.Api
{
  /// <summary>
  /// Data structure for ads position.
  /// </summary>
  public enum AdPosition : int
  {
    /// <summary>
    /// Top is 0 and the rest count up from it.
    /// </summary>
    Top = 0,
    Bottom,
    TopLeft,
    TopRight,
    BottomLeft,
    BottomRight
  }

  /// <summary>
  /// Data structure for ads Gender.
  /// </summary>
  public enum Gender : int
  {
    Unknown = 0,
    Male,
    Female
  }
}

namespace Pos.Weather
{
  /// <summary>
  /// This is just an abstraction necessary to integrate the Msn and Weather Channel versions of WeatherUnderground
  /// into a unified weather class.
  /// </summary>
  public enum WeatherImage
  {
    /* 0 */ ChanceOfSnow,
    /* 1 */ Flurries,
    /* 2 */ Snow,
    /* 3 */ Sleet,
    /* 4 */ ChanceOfRain,
    /* 5 */ ChanceOfStorm,
    /* 6 */ Mist,
    /* 7 */ Showers,
    /* 8 */ Rain,
    /* 9 */ Storm,
    /* 10 */ ThunderStorm,
    /* 11 */ RainSnow,
    /* 12 */ Sunny,
    /* 13 */ MostlySunny,
    /* 14 */ PartlyCloudy,
    /* 15 */ MostlyCloudy,
    /* 16 */ Cloudy,
    /* 17 */ Fog,
    /* 18 */ Foggy,
    /* 19 */ Smoke,
    /* 20 */ Hazy,
    /* 21 */ Dusty,
    /* 22 */ Icy
  }
}

/*
 * Weather data models and a loader for them. Conditions holds one set of readings as strings plus
 * an image code. ForecastConditions holds one day's condition, date, high, low and image. Forecast
 * is itself a list of Conditions and also carries a date, local time, city, current conditions and
 * a list of daily forecasts. Each type writes and reads itself in a binary form and an XML form,
 * and each Read must consume fields in exactly the order its Write emits them. Weather.GetForecast
 * downloads an XML reply for a location and fills a Forecast from the data attributes of its
 * elements.
 */
namespace Pos.Weather
{
    using System;
    using System.Collections.Generic;
    using System.Xml;

    using Syrator;
    using Syrator.Foundation;

    /// <summary>
    /// Defines the current conditions portion of a forecast.
    /// </summary>
    [Serializable]
    public class Conditions : ISerialize, IXmlSerialize
    {
        #region Public Properties

        /// <summary>
        /// Gets or sets the current weather condition.
        /// </summary>
        public string Condition { get; set; }

        /// <summary>
        /// Gets or sets the current temperature in degrees Fahrenheit.
        /// </summary>
        public string TempF { get; set; }

        /// <summary>
        /// Gets or sets the current temperature in degrees Celius.
        /// </summary>
        public string TempC { get; set; }

        /// <summary>
        /// Gets or sets the current humidity.
        /// </summary>
        public string Humidity { get; set; }

        /// <summary>
        /// Gets or sets the current winds.
        /// </summary>
        public string Wind { get; set; }

        /// <summary>
        /// Gets or sets the current weather image.
        /// </summary>
        public WeatherImage Image { get; set; }

        #endregion

        #region ISerialize Members

        /// <summary>
        /// The binary order is Condition, TempF, TempC, Humidity, Wind, then Image as an Int32;
        /// this must match Write below.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            this.Condition = reader.ReadString();
            this.TempF = reader.ReadString();
            this.TempC = reader.ReadString();
            this.Humidity = reader.ReadString();
            this.Wind = reader.ReadString();
            // The cast accepts any integer, so an unknown value becomes an unnamed WeatherImage.
            this.Image = (WeatherImage)reader.ReadInt32();
        }

        void ISerialize.Write(IWriter writer)
        {
            // Field order must stay identical to the binary Read above.
            writer.WriteString(this.Condition);
            writer.WriteString(this.TempF);
            writer.WriteString(this.TempC);
            writer.WriteString(this.Humidity);
            writer.WriteString(this.Wind);
            writer.WriteInt32((int)this.Image);
        }
        #endregion

        #region IXmlSerialize Members

        /// <summary>
        /// Element names here must match those used by the XML Write below; each call passes the
        /// property's current value along with its name.
        /// </summary>
        void IXmlSerialize.Read(IXmlReader reader)
        {
            this.Condition = reader.ReadString("Condition", this.Condition);
            this.TempF = reader.ReadString("TempF", this.TempF);
            this.TempC = reader.ReadString("TempC", this.TempC);
            this.Humidity = reader.ReadString("Humidity", this.Humidity);
            this.Wind = reader.ReadString("Wind", this.Wind);
            this.Image = reader.ReadEnum<WeatherImage>("Image", this.Image);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteString("Condition", this.Condition);
            writer.WriteString("TempF", this.TempF);
            writer.WriteString("TempC", this.TempC);
            writer.WriteString("Humidity", this.Humidity);
            writer.WriteString("Wind", this.Wind);
            writer.WriteEnum<WeatherImage>("Image", this.Image);
        }
        #endregion
    }

    /// <summary>
    /// Defines a weather forecast.
    /// </summary>
    [Serializable]
    public class Forecast : List<Conditions>, ISerialize, IXmlSerialize
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the Forecast class.
        /// </summary>
        public Forecast()
        {
            // Both properties start non-null, so GetForecast can assign into CurrentConditions and
            // add to ForecastConditions without creating them first.
            this.CurrentConditions = new Conditions();
            this.ForecastConditions = new List<ForecastConditions>();
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the date of the forecast.
        /// </summary>
        public DateTime ForecastDate { get; set; }

        /// <summary>
        /// Gets or sets the current time at the zip code location.
        /// </summary>
        public DateTime CurrentTime { get; set; }

        /// <summary>
        /// Gets or sets the city represented by the forecast.
        /// </summary>
        public string City { get; set; }

        /// <summary>
        /// Gets or sets the current hourly conditions.
        /// </summary>
        public Conditions CurrentConditions { get; set; }

        /// <summary>
        /// Gets or sets the forecasted conditions for several days.
        /// </summary>
        public List<ForecastConditions> ForecastConditions { get; set; }

        #endregion

        #region ISerialize Members

        void ISerialize.Read(IReader reader)
        {
            // The binary layout is: item count, the list's own Conditions items, ForecastDate,
            // CurrentTime, City, CurrentConditions, then a second count and the daily
            // ForecastConditions.
            var count = reader.ReadInt32();

            // Items are appended to whatever the list already holds, and setting Capacity below
            // the current Count throws, so read into a fresh instance.
            this.Capacity = count;
            for (int i = 0; i < count; ++i)
            {
                // Each item is read as a nested object, matching the WriteObject calls in Write.
                this.Add(reader.ReadObject<Conditions>());
            }

            this.ForecastDate = reader.ReadDateTime();
            this.CurrentTime = reader.ReadDateTime();
            this.City = reader.ReadString();
            // CurrentConditions is replaced by a newly read object rather than filled in place.
            this.CurrentConditions = reader.ReadObject<Conditions>();

            count = reader.ReadInt32();
            // Unlike the base list, the daily list is replaced rather than appended to.
            this.ForecastConditions = new List<ForecastConditions>(count);
            for (var i = 0; i < count; ++i)
            {
                var forecast = reader.ReadObject<ForecastConditions>();
                this.ForecastConditions.Add(forecast);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            // The count is written first so Read knows how many objects follow.
            writer.WriteInt32(this.Count);
            foreach (var i in this)
                writer.WriteObject(i);

            // These four fields must stay in the same order as in Read.
            writer.WriteDateTime(this.ForecastDate);
            writer.WriteDateTime(this.CurrentTime);
            writer.WriteString(this.City);
            writer.WriteObject(this.CurrentConditions);

            // ForecastConditions must be non-null here; the constructor and the binary Read keep
            // it so unless a caller assigns null.
            writer.WriteInt32(this.ForecastConditions.Count);

            foreach (var forecast in this.ForecastConditions)
                writer.WriteObject(forecast);
        }
        #endregion

        #region IXmlSerialize Members

        void IXmlSerialize.Read(IXmlReader reader)
        {
            // The list's own items are read from repeated ForecastItem elements straight into this
            // instance.
            reader.ReadObjectListItems<Conditions>("ForecastItem", this);
            this.ForecastDate = reader.ReadDateTime("ForecastDate", this.ForecastDate);
            this.CurrentTime = reader.ReadDateTime("CurrentTime", this.CurrentTime);
            this.City = reader.ReadString("City", this.City);
            this.CurrentConditions = reader.ReadObject<Conditions>("CurrentConditions", this.CurrentConditions);
            // Daily forecasts sit under a ForecastConditions element, with one ForecastCondition
            // child for each day; these names must match Write below.
            this.ForecastConditions = reader.ReadObjectList<List<ForecastConditions>, ForecastConditions>("ForecastConditions", "ForecastCondition", this.ForecastConditions);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            // The element names and order mirror the XML Read above.
            writer.WriteObjectListItems("ForecastItem", this);
            writer.WriteDateTime("ForecastDate", this.ForecastDate);
            writer.WriteDateTime("CurrentTime", this.CurrentTime);
            writer.WriteString("City", this.City);
            writer.WriteObject("CurrentConditions", this.CurrentConditions);
            writer.WriteObjectList("ForecastConditions", "ForecastCondition", this.ForecastConditions);
        }
        #endregion
    }

    /// <summary>
    /// Defines forecasted general conditions for a day.
    /// </summary>
    [Serializable]
    public class ForecastConditions : ISerialize, IXmlSerialize
    {
        #region Public Properties

        /// <summary>
        /// Gets or sets the weather condition.
        /// </summary>
        public string Condition { get; set; }

        /// <summary>
        /// Gets or sets the day of the week.
        /// </summary>
        public DayOfWeek DayOfWeek { get; set; }

        /// <summary>
        /// Gets or sets the forecast date.
        /// </summary>
        public DateTime ForecastDate { get; set; }

        /// <summary>
        /// Gets or sets the high temperature for the day.
        /// </summary>
        public short High { get; set; }

        /// <summary>
        /// Gets or sets the low temperature for the day.
        /// </summary>
        public short Low { get; set; }

        /// <summary>
        /// Gets or sets the weather image for the day.
        /// </summary>
        public WeatherImage Image { get; set; }

        #endregion

        #region ISerialize Members

        /// <summary>
        /// The binary order is Condition, DayOfWeek as an Int32, ForecastDate, High and Low as
        /// Int16 values, then Image as an Int32; this must match Write below.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            this.Condition = reader.ReadString();
            // The cast accepts any integer, including values outside Sunday to Saturday.
            this.DayOfWeek = (DayOfWeek)reader.ReadInt32();
            this.ForecastDate = reader.ReadDateTime();
            this.High = reader.ReadInt16();
            this.Low = reader.ReadInt16();
            this.Image = (WeatherImage)reader.ReadInt32();
        }

        void ISerialize.Write(IWriter writer)
        {
            // Field order must stay identical to the binary Read above.
            writer.WriteString(this.Condition);
            writer.WriteInt32((int)this.DayOfWeek);
            writer.WriteDateTime(this.ForecastDate);
            writer.WriteInt16(this.High);
            writer.WriteInt16(this.Low);
            writer.WriteInt32((int)this.Image);
        }
        #endregion

        #region IXmlSerialize Members

        void IXmlSerialize.Read(IXmlReader reader)
        {
            // Element names here must match those used by the XML Write below.
            this.Condition = reader.ReadString("Condition", this.Condition);
            this.DayOfWeek = reader.ReadEnum<DayOfWeek>("DayOfWeek", this.DayOfWeek);
            this.ForecastDate = reader.ReadDateTime("ForecastDate", this.ForecastDate);
            this.High = reader.ReadInt16("High", this.High);
            this.Low = reader.ReadInt16("Low", this.Low);
            this.Image = reader.ReadEnum<WeatherImage>("Image", this.Image);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteString("Condition", this.Condition);
            writer.WriteEnum<DayOfWeek>("DayOfWeek", this.DayOfWeek);
            writer.WriteDateTime("ForecastDate", this.ForecastDate);
            writer.WriteInt16("High", this.High);
            writer.WriteInt16("Low", this.Low);
            writer.WriteEnum<WeatherImage>("Image", this.Image);
        }
        #endregion
    }

    /// <summary>
    /// Defines a way to retrieve weather forecasts.
    /// </summary>
    public static class Weather
    {
        #region Public Methods

        /// <summary>
        /// Retrieves the forecast for the given location.
        /// </summary>
        /// <param name="location"></param>
        /// <returns></returns>
        public static Forecast GetForecast(string location)
        {
            // GetForecast never adds to the Forecast list itself, so the base items stay empty and
            // only the named properties are filled.
            var forecast = new Forecast();

            var document = new XmlDocument();

            // The location is placed into the query string as given. Load fetches and parses the
            // reply synchronously, and network or XML errors propagate as exceptions.
            document.Load(string.Format("http://www.google.com/ig/api?weather={0}", location));

            // A reply that reports a problem yields null, so callers must handle both a null
            // result and exceptions. The path is relative, but from the document node it reaches
            // the same element that the absolute paths below would.
            if (document.SelectSingleNode("xml_api_reply/weather/problem_cause") != null)
                return null;

            // Every value comes from the data attribute of its element; a missing element or
            // attribute throws NullReferenceException.
            forecast.City = document.SelectSingleNode("/xml_api_reply/weather/forecast_information/city").Attributes["data"].InnerText;
            // DateTime.Parse uses the current culture, so the date text in the reply must parse in
            // that culture.
            forecast.ForecastDate = DateTime.Parse(document.SelectSingleNode("/xml_api_reply/weather/forecast_information/forecast_date").Attributes["data"].InnerText);
            forecast.CurrentTime = DateTime.Parse(document.SelectSingleNode("/xml_api_reply/weather/forecast_information/current_date_time").Attributes["data"].InnerText);

            // The current readings are stored as the raw attribute text, without any parsing.
            forecast.CurrentConditions.Condition = document.SelectSingleNode("/xml_api_reply/weather/current_conditions/condition").Attributes["data"].InnerText;
            forecast.CurrentConditions.TempC = document.SelectSingleNode("/xml_api_reply/weather/current_conditions/temp_c").Attributes["data"].InnerText;
            forecast.CurrentConditions.TempF = document.SelectSingleNode("/xml_api_reply/weather/current_conditions/temp_f").Attributes["data"].InnerText;
            forecast.CurrentConditions.Humidity = document.SelectSingleNode("/xml_api_reply/weather/current_conditions/humidity").Attributes["data"].InnerText;
            forecast.CurrentConditions.Wind = document.SelectSingleNode("/xml_api_reply/weather/current_conditions/wind_condition").Attributes["data"].InnerText;
            // The image variable is reused for each day's icon below.
            var image = document.SelectSingleNode("/xml_api_reply/weather/current_conditions/icon").Attributes["data"].InnerText;
            forecast.CurrentConditions.Image = GetWeatherImage(image);

            int count = 1;
            // Each forecast_conditions element becomes one daily entry, in document order.
            foreach (XmlNode node in document.SelectNodes("/xml_api_reply/weather/forecast_conditions"))
            {
                var conditions = new ForecastConditions();

                conditions.Condition = node.SelectSingleNode("condition").Attributes["data"].InnerText;
                // count starts at 1 and is incremented after use, so the first day gets
                // ForecastDate plus 0 days, the second plus 1 and the third plus 2.
                conditions.ForecastDate = forecast.ForecastDate.AddDays(count++ - 1);
                // short.Parse throws FormatException for non-numeric text and OverflowException
                // for values outside the Int16 range.
                conditions.High = short.Parse(node.SelectSingleNode("high").Attributes["data"].InnerText);
                conditions.Low = short.Parse(node.SelectSingleNode("low").Attributes["data"].InnerText);

                var day = node.SelectSingleNode("day_of_week").Attributes["data"].InnerText;
                // Only these English three-letter abbreviations are matched, case-sensitively; any
                // other text leaves DayOfWeek at its default, Sunday.
                switch (day)
                {
                    case "Mon":
                        conditions.DayOfWeek = System.DayOfWeek.Monday;
                        break;

                    case "Tue":
                        conditions.DayOfWeek = System.DayOfWeek.Tuesday;
                        break;

                    case "Wed":
                        conditions.DayOfWeek = System.DayOfWeek.Wednesday;
                        break;

                    case "Thu":
                        conditions.DayOfWeek = System.DayOfWeek.Thursday;
                        break;

                    case "Fri":
                        conditions.DayOfWeek = System.DayOfWeek.Friday;
                        break;

                    case "Sat":
                        conditions.DayOfWeek = System.DayOfWeek.Saturday;
                        break;

                    case "Sun":
                        conditions.DayOfWeek = System.DayOfWeek.Sunday;
                        break;
                }

                image = node.SelectSingleNode("icon").Attributes["data"].InnerText;
                conditions.Image = GetWeatherImage(image);

                // Only fully parsed days are added; an exception on any day abandons the whole
                // forecast.
                forecast.ForecastConditions.Add(conditions);
            }

            return forecast;
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Matches the whole icon text exactly and case-sensitively. A null value or any unlisted
        /// name falls back to Sunny. Note that "fog" and "foggy" map to different members.
        /// </summary>
        private static WeatherImage GetWeatherImage(string name)
        {
            switch (name)
            {
                case "chance_of_snow":
                    return WeatherImage.ChanceOfSnow;
                case "flurries":
                    return WeatherImage.Flurries;
                case "snow":
                    return WeatherImage.Snow;
                case "sleet":
                    return WeatherImage.Sleet;
                case "chance_of_rain":
                    return WeatherImage.ChanceOfRain;
                case "chance_of_storm":
                    return WeatherImage.ChanceOfStorm;
                case "mist":
                    return WeatherImage.Mist;
                case "showers":
                    return WeatherImage.Showers;
                case "rain":
                    return WeatherImage.Rain;
                case "storm":
                    return WeatherImage.Storm;
                case "thunder_storm":
                    return WeatherImage.ThunderStorm;
                case "rain_snow":
                    return WeatherImage.RainSnow;
                case "sunny":
                    return WeatherImage.Sunny;
                case "mostly_sunny":
                    return WeatherImage.MostlySunny;
                case "partly_cloudy":
                    return WeatherImage.PartlyCloudy;
                case "mostly_cloudy":
                    return WeatherImage.MostlyCloudy;
                case "cloudy":
                    return WeatherImage.Cloudy;
                case "fog":
                    return WeatherImage.Fog;
                case "foggy":
                    return WeatherImage.Foggy;
                case "smoke":
                    return WeatherImage.Smoke;
                case "hazy":
                    return WeatherImage.Hazy;
                case "dusty":
                    return WeatherImage.Dusty;
                case "icy":
                    return WeatherImage.Icy;
                default:
                    return WeatherImage.Sunny;
            }
        }
        #endregion
    }

}

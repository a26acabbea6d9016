// Stand-in for Google's Geocoding API (an outside server), XML output, on 127.0.0.1 for the tests.
// It keeps a list of places (street number, route, city, state, postal code, country, location)
// and answers GET .../geocode/xml?address=... with the place whose words hold every word of the
// query (status OK); where only the postal code matches, the place comes back with
// partial_match; else ZERO_RESULTS. Url is what the geocoding settings' URL points at.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security;
using System.Text;
using System.Threading;

namespace Stubs.Google
{
    public class GeocodingService : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly List<Place> _places = new List<Place>();

        public GeocodingService()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            var root = $"http://127.0.0.1:{port}/";
            Url = root + "maps/api/geocode/xml?address={0}&sensor=false";
            _listener.Prefixes.Add(root);
            _listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        /// <summary>The service URL with the {0} the query goes into.</summary>
        public string Url { get; }

        public void AddPlace(string number, string route, string city, string state, string postalCode, string country, double latitude, double longitude)
        {
            lock (_places)
                _places.Add(new Place { Number = number, Route = route, City = city, State = state, PostalCode = postalCode, Country = country, Latitude = latitude, Longitude = longitude });
        }

        /// <summary>
        /// Every path, method and query parameter other than address is answered alike; the live
        /// Geocoding API also needs a key parameter and refuses requests that lack one.
        /// </summary>
        private void Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = _listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }

                var address = context.Request.QueryString["address"] ?? string.Empty;
                var bytes = Encoding.UTF8.GetBytes(Answer(address));
                context.Response.ContentType = "application/xml; charset=UTF-8";
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        private static string[] Words(string text) =>
            text.ToUpperInvariant().Split(new[] { ' ', ',', '+' }, StringSplitOptions.RemoveEmptyEntries);

        private string Answer(string address)
        {
            var query = Words(address);
            Place place;
            var partial = false;
            lock (_places)
            {
                // At most one result comes back, the first listed place whose words cover the
                // query, while the live service can return several ranked results in one response.
                place = _places.FirstOrDefault(p => query.Length > 0 && query.All(w => p.Words.Contains(w)));
                if (place == null)
                {
                    place = _places.FirstOrDefault(p => query.Contains(p.PostalCode.ToUpperInvariant()));
                    partial = place != null;
                }
            }

            if (place == null)
                return "<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n<GeocodeResponse><status>ZERO_RESULTS</status></GeocodeResponse>";

            var xml = new StringBuilder("<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n<GeocodeResponse><status>OK</status><result>");
            xml.Append("<formatted_address>").Append(SecurityElement.Escape(place.ToString())).Append("</formatted_address>");
            if (!partial)
            {
                Component(xml, "street_number", place.Number);
                Component(xml, "route", place.Route);
            }
            Component(xml, "locality", place.City);
            Component(xml, "administrative_area_level_1", place.State);
            Component(xml, "country", place.Country);
            Component(xml, "postal_code", place.PostalCode);
            xml.Append("<geometry><location><lat>").Append(place.Latitude.ToString(CultureInfo.InvariantCulture))
                .Append("</lat><lng>").Append(place.Longitude.ToString(CultureInfo.InvariantCulture)).Append("</lng></location></geometry>");
            if (partial)
                xml.Append("<partial_match>true</partial_match>");
            return xml.Append("</result></GeocodeResponse>").ToString();
        }

        private static void Component(StringBuilder xml, string type, string name)
        {
            if (string.IsNullOrEmpty(name))
                return;
            var value = SecurityElement.Escape(name);
            // In this stub long_name and short_name are always the same text and each component
            // has a single type; Google often gives an abbreviated short_name, such as a state's
            // code, and lists several types, such as political.
            xml.Append("<address_component><long_name>").Append(value).Append("</long_name><short_name>").Append(value)
                .Append("</short_name><type>").Append(type).Append("</type></address_component>");
        }

        public void Dispose() => _listener.Close();

        private class Place
        {
            public string Number, Route, City, State, PostalCode, Country;
            public double Latitude, Longitude;

            public HashSet<string> Words => new HashSet<string>(GeocodingService.Words(ToString()));

            public override string ToString() => $"{Number} {Route}, {City}, {State} {PostalCode}, {Country}";
        }
    }
}

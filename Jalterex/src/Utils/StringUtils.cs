/*
 * Picks URLs apart with one regular expression whose groups are an optional protocol, the server,
 * an optional port with its colon, and the rest after an optional slash, then reassembles or edits
 * URLs from those groups. BuildFullUrl and ReplacePortInUrl use the Parse methods to fill in
 * missing parts. It also formats TimeSpans as short text and cleans file names.
 */
using System;
using System.Text.RegularExpressions;
using System.IO;

namespace Jalterex.Utils
{
	public sealed class StringUtils
	{
		private static string urlPattern =
		    @"^((?<protocol>\w+)://)?" +            // Searches for protocol.
		    @"(?<server>[^/\n:]+)" +                // Searches for server url, which can now contain ip address.
		    @"(?<port>:\d+)?(/)?" +                 // Searches for server port.
		    @"(?<virtual>[^\n]+)?";

	    private static Regex urlRegex = new Regex(urlPattern, RegexOptions.Compiled);

        /// <summary>
        /// Private constructor: the class has only static members.
        /// </summary>
        private StringUtils() { }

		public static string ParseServerFromUrl(string fullUrl)
		{
            return urlRegex.Match(fullUrl).Result("${server}");
        }

        public static string ParseBaseUrl(string fullUrl)
        {
            return urlRegex.Match(fullUrl).Result("${protocol}://${server}${port}");
        }

		public static string ParseVirtualUrl(string fullUrl)
		{
            return urlRegex.Match(fullUrl).Result("${virtual}");
        }

		public static string ParseProtocolFromUrl(string fullUrl)
		{
            return urlRegex.Match(fullUrl).Result("${protocol}");
        }

		public static int ParsePortFromUrl(string fullUrl)
		{
			int port = 0;
            // Returns 0 when the URL does not match, has no port, or its digits do not parse as an
            // int.
            if (urlRegex.IsMatch(fullUrl))
            {
                string portString = urlRegex.Match(fullUrl).Result("${port}");
                if (portString.StartsWith(":"))
                {
                    portString = portString.TrimStart(':');
                }

				int.TryParse(portString, out port);
			}

			return port;
        }

		public static string BuildFullUrl(string partialUrl, string defaultProtocol, int defaultPort, string defaultVirtualUrl)
		{
            string fullUrl = string.Empty;

			// defaultProtocol goes in without a separator, because the next step always adds ://.
			if (ParseProtocolFromUrl(partialUrl).Length == 0)
			{
				fullUrl += defaultProtocol;
            }

            fullUrl += urlRegex.Match(partialUrl).Result("${protocol}://${server}");

			if (ParsePortFromUrl(partialUrl) == 0 && defaultPort != 0)
			{
                fullUrl += ":" + defaultPort;
            }
			else 
			{
				fullUrl += urlRegex.Match(partialUrl).Result("${port}");
            }

			if (ParseVirtualUrl(partialUrl).Length == 0)
			{
                // With an empty default and no path, the URL ends with a bare slash.
                fullUrl += @"/" + defaultVirtualUrl;
            }
			else 
			{
                fullUrl += urlRegex.Match(partialUrl).Result("/${virtual}");
            }

            return fullUrl;
        }

        public static string ReplacePortInUrl(string url, int port)
		{
			string newUrl;
            string existingPort = urlRegex.Match(url).Result("${port}");
			if (existingPort == string.Empty)
			{
                newUrl = BuildFullUrl(url, string.Empty, port, string.Empty);
            }
			else 
			{
                newUrl = url.Replace(existingPort, ":" + port);
            }
			
            return newUrl;
        }

		public static string StringFromTimeSpan(TimeSpan timeSpan)
		{
			string ret = "";
			// One day, 2 hours and 5 minutes gives 1.2:05; without whole days, 2:05. Seconds are
			// dropped and hours are not padded.
			if (timeSpan.Days > 0)
				ret = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.{1}:{2:00}", timeSpan.Days, timeSpan.Hours, timeSpan.Minutes);
			else
				ret = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}:{1:00}", timeSpan.Hours, timeSpan.Minutes);
			return ret;
		}
        /// <summary>
        /// Replaces invalid file name chars with ch
        /// </summary>
        public static string ReplaceInvalidFileNameChars(string fileName, char ch)
        {
            if (fileName == null)
                throw new ArgumentNullException("fileName");

            char[] invalidChars = Path.GetInvalidFileNameChars();

            // Rejecting an invalid replacement guarantees the result holds none of the platform's
            // invalid file name characters.
            if (Array.IndexOf(invalidChars, ch) != -1)
                throw new ArgumentException("Invalid file name character", "ch");

            string newFileName = fileName;

            for (int i = 0; i < invalidChars.Length; i++)
            {
                newFileName = newFileName.Replace(invalidChars[i], ch);
            }

            return newFileName;
        }
    }
}

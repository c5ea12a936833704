/*
 * Fetches a URL and turns its JSON body into an object of the requested type. It retries when a
 * successful response carries text that does not parse as JSON. A failed status code comes back as
 * an empty string, which ends the retries at once and yields a new default-constructed object.
 * Exceptions from the HTTP client still pass up to the caller.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Shared.Models.Interfaces;
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace Authentication.Services
{
    public class HttpService : IHttpService
    {
        public async Task<T> GetAsync<T>(string requestUri) where T : class, new()
        {
            T result;

            var responseString = "";
            var attempts = 0;
            // Makes three calls at most. After each invalid body, attempts becomes 1 and then 2
            // and the loop repeats; on the third invalid body it reaches 3 and the loop stops.
            do
            {
                responseString = await GetAsync(requestUri);
            }
            while (!responseString.Equals("") && !IsValidJson(responseString) && ++attempts < 3);

            if (IsValidJson(responseString))
            {
                result = JsonConvert.DeserializeObject<T>(responseString);
            }
            else
            {
                result = new T();
            }
            return result;
        }

        private async Task<string> GetAsync(string requestUri)
        {
            using (var client = new HttpClient())
            {
                // Only the part before '?' is written, so the query string stays out of the
                // console.
                Console.WriteLine(requestUri?.Split('?')[0]);

                using (var response = await client.GetAsync(requestUri))
                {
                    if (response.IsSuccessStatusCode)
                    {
                        return await response.Content.ReadAsStringAsync();
                    }
                    else
                        return "";
                }
            }
        }

        private bool IsValidJson(string strInput)
        {
            strInput = strInput.Trim();
            // Checking the outer brackets first turns plain text or markup into a quick false
            // without trying to parse it.
            if ((strInput.StartsWith("{") && strInput.EndsWith("}")) || //For object
                (strInput.StartsWith("[") && strInput.EndsWith("]"))) //For array
            {
                try
                {
                    JToken.Parse(strInput);
                    return true;
                }
                catch (JsonReaderException jex)
                {
                    //Exception in parsing json
                    Console.WriteLine(jex.Message);
                    return false;
                }
                catch (Exception ex) //some other exception
                {
                    Console.WriteLine(ex.ToString());
                    return false;
                }
            }
            else
            {
                return false;
            }
        }
    }
}

/*
 * Small string helpers for the service: an HMAC-SHA256 signature, stripping a URL scheme, building
 * the API address and reading an engine from the mapping setting.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Serialization;

namespace PelbeFen
{
    internal class TortaliaHelper
    {
        /// <summary>
        /// Signs the message with HMAC-SHA256 keyed by the ASCII bytes of the secret and returns
        /// base64; a null secret is treated as empty.
        /// </summary>
        public string CreateToken(string message, string secret)
        {
            secret = secret ?? "";
            ASCIIEncoding encoding = new ASCIIEncoding();
            byte[] keyByte = encoding.GetBytes(secret);
            byte[] messageBytes = encoding.GetBytes(message);
            using (HMACSHA256 hmacsha256 = new HMACSHA256(keyByte))
            {
                byte[] hashmessage = hmacsha256.ComputeHash(messageBytes);
                return Convert.ToBase64String(hashmessage);
            }
        }

        public string GetBaseUri(string uri)
        {
            int idx = uri.IndexOf(@"://");
            // Drops everything up to and including '://'; without it IndexOf gives -1 and only the
            // first two characters are dropped.
            return uri.Substring(idx + 3, uri.Length - idx - 3);
        }

        public string GetServerUrl(string baseUrl, string apiVersion)
        {
            if (!baseUrl.EndsWith("/")) baseUrl += "/";
            return baseUrl += apiVersion + "/";
        }

        public string GetEngineName(string engineList, string language)
        {
            Dictionary<string, string> listSrc = new Dictionary<string, string>();

            // The mapping is lower-cased before splitting, so keys and engine names come back in
            // lower case; a duplicate language, an entry without '=' or a language missing from
            // the mapping throws.
            string[] pairs = engineList.ToLower().Split(';');
            foreach (string s in pairs)
            {
                string[] parts = s.Split('=');
                listSrc.Add(parts[0],parts[1]);
            }
            string engineName = listSrc[language.ToLower()];
            return engineName;
        }
    }
}

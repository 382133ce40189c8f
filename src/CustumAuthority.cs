/*
 * Asks a license server which features a redistribution and activation code pair grants, and
 * exposes them as static flags. GetData posts the codes as a form and parses the JSON reply
 * through JsonReader. Only when the status is "ok" does it copy the string list at
 * systems.b-loop-for-revit.authorities into Authority. Set LicenseServerDir and call GetData
 * before reading the Authority_* flags.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;

namespace ElreTor
{
    public class CustumAuthority
    {
        /// <summary>
        /// ライセンス情報ファイルの格納先ディレクトリ
        /// </summary>
        public static string LicenseServerDir { get; set; } = "";
        /// <summary>
        /// GetData replaces this list on each call rather than clearing it; an empty list means no
        /// feature is granted.
        /// </summary>
        public static List<string> Authority { get; private set; } = new List<string>();

        /// <summary>
        /// These hold the raw reply and parsed tree of the last 200 response, and GetData never
        /// clears them.
        /// </summary>
        private static string settingText = "";
        private static JsonData settingData = null;

        public static bool Authority_Export => Authority.Contains("equipment-export");
        public static bool Authority_Sbs => Authority.Contains("sbs-transform");
        /// <summary>
        /// This flag is always false, whatever the server returns.
        /// </summary>
        public static bool Authority_EquipmentFloor => false;

        public static void GetData(string redistCode, string activCode)
        {
            // Resetting first means any failure below leaves the list empty: a network error, a
            // non-200 reply, bad JSON, a status other than "ok", or a non-string entry.
            Authority = new List<string>();

            // The file name is joined without a separator, so LicenseServerDir must end with '/'.
            var url = LicenseServerDir + "Authority.cgi";

            using (var httpClient = new HttpClient())
            {
                var content = new StringContent(
              "incd=" + redistCode + "&" + "accd=" + activCode + "&system=b-loop-for-revit" + "&" + "format=json",
              Encoding.UTF8, @"application/x-www-form-urlencoded"
              );

                try
                {
                    //同期処理
                    using (var res = httpClient.PostAsync(url, content).Result)
                    {
                        if (res.StatusCode == System.Net.HttpStatusCode.OK)
                        {
                            settingText = res.Content.ReadAsStringAsync().Result;
                            settingData = JsonReader.CreateDictionary(settingText);

                            string setting_status = "";

                            if (settingData.GetFullPathValue("status", ref setting_status))
                            {
                                if ("ok" == setting_status)
                                {
                                    List<object> Authorities = null;

                                    if (settingData.GetFullPathValue("systems.b-loop-for-revit.authorities", ref Authorities))
                                    {
                                        try
                                        {
                                            // A non-string element, such as a number stored as
                                            // long, makes the cast throw; the empty catch then
                                            // keeps the empty list set at the start of the call.
                                            Authority = Authorities.ConvertAll(x => (string)x);

                                        }
                                        catch
                                        {

                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception)
                {

                }
            }
        }
    }
}

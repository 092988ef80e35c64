/*
 * Fetches named display texts from the server's system-code list, with one static property per
 * code id. Each getter runs the async lookup on a thread-pool task, waits for its result, and
 * returns the server text, or the backing field when the lookup reports failure with the marker.
 * Setters store only that fallback, so a default must be set before the first read for one to
 * exist. Every read downloads the whole code list and picks out the matching entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace CYBERIO.Invoice.ViewModel
{
    /// <summary>
    /// Display texts fetched from the server by code id; each getter falls back to the value last
    /// set when the lookup fails.
    /// </summary>
    public class SysCodeText
    {
        /// <summary>
        /// Marker returned by GetSysCodeText on failure so getters can tell it apart from an empty
        /// text.
        /// </summary>
        private static string Failed = "🞮";

        /// <summary>
        /// Fallback texts stay null until their setters run, so a lookup that fails before any set
        /// gives null.
        /// </summary>
        private static string _INVLIST_RULE_01;

        private static string _AWARD_ALERT_01;

        private static string _QRCODE_ALERT_01;

        private static string _QRCODE_ALERT_02;

        private static string _AWARD_WARNING_01;

        private static string _AWARD_WARNING_02;

        private static string _AWARD_NOTIFY_01;

        public static string INVLIST_RULE_01
        {
            get
            {
                // Blocks the calling thread until the server lookup finishes; each read makes a
                // new request.
                return Task.Run(async () =>
                {
                    string str = await GetSysCodeText("INVLIST_RULE_01");

                    // Only the failure marker triggers the fallback. A non-success code gives an
                    // empty string and an unknown id gives null, and both are returned as they
                    // are.
                    if(str == SysCodeText.Failed)
                    {
                        return _INVLIST_RULE_01;
                    }

                    return str;
                }).Result;
            }
            set
            {
                // Setting stores only the fallback. The getter still asks the server first, so a
                // set value appears only when the lookup fails.
                _INVLIST_RULE_01 = value;
            }
        }

        public static string AWARD_ALERT_01
        {
            get
            {
                // Same pattern as INVLIST_RULE_01, with its own code id and fallback field.
                return Task.Run(async () => 
                {
                    string str = await GetSysCodeText("AWARD_ALERT_01");

                    if (str == SysCodeText.Failed)
                    {
                        return _AWARD_ALERT_01;
                    }

                    return str;
                }).Result;
            }
            set
            {
                _AWARD_ALERT_01 = value;
            }
        }

        public static string QRCODE_ALERT_01
        {
            get
            {
                return Task.Run(async () =>
                {
                    string str = await GetSysCodeText("QRCODE_ALERT_01");

                    if (str == SysCodeText.Failed)
                    {
                        return _QRCODE_ALERT_01;
                    }

                    return str;
                }).Result;
            }
            set
            {
                _QRCODE_ALERT_01 = value;
            }
        }

        public static string QRCODE_ALERT_02
        {
            get
            {
                return Task.Run(async () =>
                {
                    string str = await GetSysCodeText("QRCODE_ALERT_02");

                    if (str == SysCodeText.Failed)
                    {
                        return _QRCODE_ALERT_02;
                    }

                    return str;
                }).Result;
            }
            set
            {
                _QRCODE_ALERT_02 = value;
            }
        }

        public static string AWARD_WARNING_01
        {
            get
            {
                return Task.Run(async () =>
                {
                    string str = await GetSysCodeText("AWARD_WARNING_01");

                    if (str == SysCodeText.Failed)
                    {
                        return _AWARD_WARNING_01;
                    }

                    return str;
                }).Result;
            }
            set
            {
                _AWARD_WARNING_01 = value;
            }
        }

        public static string AWARD_WARNING_02
        {
            get
            {
                return Task.Run(async () =>
                {
                    string str = await GetSysCodeText("AWARD_WARNING_02");

                    if (str == SysCodeText.Failed)
                    {
                        return _AWARD_WARNING_02;
                    }

                    return str;
                }).Result;
            }
            set
            {
                _AWARD_WARNING_02 = value;
            }
        }

        public static string AWARD_NOTIFY_01
        {
            get
            {
                // The home screen reads this in its daily award check, so each award alert waits
                // on a fresh fetch of the code list.
                return Task.Run(async () =>
                {
                    string str = await GetSysCodeText("AWARD_NOTIFY_01");

                    if (str == SysCodeText.Failed)
                    {
                        return _AWARD_NOTIFY_01;
                    }

                    return str;
                }).Result;
            }
            set
            {
                _AWARD_NOTIFY_01 = value;
            }
        }

        /// <summary>
        /// A return code other than "0000" gives an empty string; a code id not in the list gives
        /// null.
        /// </summary>
        public static async Task<string> GetSysCodeText(string codeId)
        {
            // The whole list is fetched on each call. An exception thrown by this call is outside
            // the try, so it reaches the caller; through a getter's Task.Run and Result it
            // surfaces wrapped in an AggregateException.
            Response<List<CYBERIO.Invoice.SysCodeText>> response = await ServiceContext.CommonService.GetSysCodeText();

            try
            {
                if (response.ReturnCode != ReturnCodes.CODE_SUCCESS)
                {
                    return string.Empty;
                }
            }
            catch
            {
                // Reached when the response itself is null, so reading its code throws.
                return SysCodeText.Failed;
            }

            // If several entries share the code id, the first in the server's order is used. No
            // match yields null through FirstOrDefault, and the getters pass that null through
            // without using the fallback.
            return response.Result.Where(o => o.CodeId == codeId)?.FirstOrDefault()?.DbText; ;
        }
    }
}

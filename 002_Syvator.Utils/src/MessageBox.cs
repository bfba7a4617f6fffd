/*
 * Builds small JavaScript snippets (alerts, redirects, window closing) on the server and registers
 * them with the Web Forms page serving the current request, so they run in the browser when the
 * response loads. Message text and target paths are passed through
 * HttpUtility.JavaScriptStringEncode before being put inside single-quoted script literals.
 * Redirect targets are converted with VirtualPathUtility.ToAbsolute, with any query string split
 * off first and appended again afterwards. Show and Redirect register client script blocks under a
 * caller key and skip the call when that key is already registered on the page, so the first call
 * per key wins. Overloads without a key all share ALERTKEY, so they compete for the same slot.
 */
namespace Syvator.Utils {
    using System;
    using System.Web;
    using System.Web.UI;

    /// <summary>
    /// 消息提示框静态类
    /// </summary>
    public class MessageBox {
        // client定义key
        private const string ALERTKEY = "msg";
        /// <summary>
        /// Key shared by both PageClose overloads; registering a second startup script with the
        /// same type and key on one page is ignored by ClientScriptManager.
        /// </summary>
        private const string CLOSEKEY = "close";

        /// <summary>
        /// 显示客户端提示信息框
        /// </summary>
        /// <param name="message"></param>
        public static void Show(string message) {
            // Because the key is ALERTKEY, a later keyless Show or Redirect on the same page is
            // skipped once this one has been registered.
            Show(ALERTKEY, message);
        }

        /// <summary>
        /// 显示客户端提示信息框
        /// </summary>
        /// <param name="key"></param>
        /// <param name="message"></param>
        public static void Show(string key, string message) {
            // Encoding escapes quotes, backslashes and control characters, so the message cannot
            // end the '...' literal early.
            string msgStr = HttpUtility.JavaScriptStringEncode(message);
            string clientScript = "<script type=\"text/javascript\" defer>alert('" + msgStr + "');</script>";
            // The cast yields null when the current handler is not a Page (for example a generic
            // handler); the check below then registers nothing.
            Page page = HttpContext.Current.CurrentHandler as Page;
            if ((page != null) && (!page.ClientScript.IsClientScriptBlockRegistered(key))) {
                page.ClientScript.RegisterClientScriptBlock(typeof(MessageBox), key, clientScript);
            }
        }

        /// <summary>
        /// Registers a startup script, which is emitted at the end of the form, that clears the
        /// opener and closes the browser window.
        /// </summary>
        public static void PageClose() {
            string clientScript = "<script type=\"text/javascript\">this.window.opener=null;window.close();</script>";
            Page page = HttpContext.Current.CurrentHandler as Page;
            page.ClientScript.RegisterStartupScript(typeof(MessageBox), CLOSEKEY, clientScript);
        }

        public static void PageClose(string msg) {
            string msgStr = HttpUtility.JavaScriptStringEncode(msg);
            // Shows the message, closes the window, reloads the page that opened it, then clears
            // the opener reference.
            string clientScript = "<script type=\"text/javascript\">alert('" + msgStr + "');window.close();this.window.opener.window.location.reload();this.window.opener=null;window.open('','_top');</script>";
            Page page = HttpContext.Current.CurrentHandler as Page;
            page.ClientScript.RegisterStartupScript(typeof(MessageBox), CLOSEKEY, clientScript);
        }

        /// <summary>
        /// 显示客户端提示信息框，确认之后重定向到指定页面，转向外部页面不支持绝对路径
        /// </summary>
        /// <param name="key"></param>
        /// <param name="message"></param>
        /// <param name="redirectUrl"></param>
        /// <param name="redirectType"></param>
        public static void Show(string key, string message, string redirectUrl, RedircetType redirectType) {
            // Carriage returns become spaces before encoding; "a\r\nb" becomes "a \nb", and the
            // remaining newline is encoded so alert still shows a line break.
            string msgStr = HttpUtility.JavaScriptStringEncode(message.Replace('\r', ' '));
            string clientScript = string.Empty;
            string applicationPath = string.Empty;
            // IndexOf > 0 means a leading '?' falls to the else branch. For "~/list.aspx?id=5" in
            // an application at /app, the path part becomes "/app/list.aspx" and the result
            // "/app/list.aspx?id=5"; Split with a count of 2 keeps any later '?' inside the query.
            if (redirectUrl.IndexOf('?') > 0) {
                string[] redirectUrlArr = redirectUrl.Split(new char[] { '?' }, 2);
                applicationPath = System.Web.VirtualPathUtility.ToAbsolute(redirectUrlArr[0]) + "?" + redirectUrlArr[1];
            } else {
                // ToAbsolute accepts only app-relative (~/) or rooted paths; a relative or
                // external URL throws here.
                applicationPath = System.Web.VirtualPathUtility.ToAbsolute(redirectUrl);
            }
            // Normal uses location.href, which adds a history entry; Replare uses
            // location.replace, so Back does not return to this page. Any other value only alerts
            // and does not navigate.
            switch (redirectType) {
                case RedircetType.Normal:
                    // 转向普通页面
                    clientScript = string.Format("<script type=\"text/javascript\" defer>alert('{0}');window.location.href='{1}';</script>", msgStr, HttpUtility.JavaScriptStringEncode(applicationPath));
                    break;
                case RedircetType.Replare:
                    // 转向登陆页面
                    clientScript = string.Format("<script type=\"text/javascript\" defer>alert('{0}');window.location.replace('{1}');</script>", msgStr, HttpUtility.JavaScriptStringEncode(applicationPath));
                    break;
                default:
                    clientScript = string.Format("<script type=\"text/javascript\" defer>alert('{0}');</script>", msgStr);
                    break;
            }

            Page page = HttpContext.Current.CurrentHandler as Page;
            if ((page != null) && (!page.ClientScript.IsClientScriptBlockRegistered(key))) {
                page.ClientScript.RegisterClientScriptBlock(typeof(MessageBox), key, clientScript);
            }
        }

        /// <summary>
        /// 显示客户端提示信息框，确认之后重定向到指定页面，转向外部页面不支持绝对路径
        /// </summary>
        /// <param name="message"></param>
        /// <param name="redirectUrl"></param>
        /// <param name="redirectType"></param>
        public static void Show(string message, string redirectUrl, RedircetType redirectType) {
            // Uses ALERTKEY, the same slot as Show(message) and Redirect without a key.
            Show(ALERTKEY, message, redirectUrl, redirectType);
        }

        public static void Redirect(string redirectUrl, RedircetType redirectType) {
            Redirect(ALERTKEY, redirectUrl, redirectType);
        }

        /// <summary>
        /// Same path conversion and key rule as the redirecting Show, without the alert.
        /// </summary>
        public static void Redirect(string key, string redirectUrl, RedircetType redirectType) {
            string clientScript = string.Empty;

            string applicationPath = string.Empty;
            if (redirectUrl.IndexOf('?') > 0) {
                string[] redirectUrlArr = redirectUrl.Split(new char[] { '?' }, 2);
                applicationPath = System.Web.VirtualPathUtility.ToAbsolute(redirectUrlArr[0]) + "?" + redirectUrlArr[1];
            } else {
                applicationPath = System.Web.VirtualPathUtility.ToAbsolute(redirectUrl);
            }
            // Here the default case also navigates with location.replace, so only Normal adds a
            // history entry.
            switch (redirectType) {
                case RedircetType.Normal:
                    // 转向普通页面
                    clientScript = string.Format("<script type=\"text/javascript\" defer>window.location.href='{0}';</script>", HttpUtility.JavaScriptStringEncode(applicationPath));
                    break;
                case RedircetType.Replare:
                    // 转向登陆页面
                    clientScript = string.Format("<script type=\"text/javascript\" defer>window.location.replace('{0}');</script>", HttpUtility.JavaScriptStringEncode(applicationPath));
                    break;
                default:
                    clientScript = string.Format("<script type=\"text/javascript\" defer>window.location.replace('{0}');</script>", HttpUtility.JavaScriptStringEncode(applicationPath));
                    break;
            }

            Page page = HttpContext.Current.CurrentHandler as Page;
            if ((page != null) && (!page.ClientScript.IsClientScriptBlockRegistered(key))) {
                page.ClientScript.RegisterClientScriptBlock(typeof(MessageBox), key, clientScript);
            }
        }


    }

    /// <summary>
    /// Selects how the generated script navigates: Normal (0) sets location.href, Replare (1) calls
    /// location.replace.
    /// </summary>
    public enum RedircetType {
        Normal = 0,
        Replare = 1
    }
}

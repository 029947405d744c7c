// Stand-in for CaptchaMvc, which no package registry serves: a small math challenge written for
// this project. The sign-in view puts it on the page; its answer is kept in Session.
using System;
using System.Web;
using System.Web.Mvc;

namespace CaptchaMvc.HtmlHelpers
{
    public static class CaptchaHelper
    {
        private const string SessionKey = "CaptchaAnswer", InputName = "CaptchaInputText";
        private static readonly Random random = new Random();

        /// <summary>Asks for the sum of two random numbers and keeps the answer in Session.</summary>
        public static IHtmlString MathCaptcha(this HtmlHelper htmlHelper)
        {
            int a, b;
            lock (random)
            {
                a = random.Next(1, 10);
                b = random.Next(1, 10);
            }
            htmlHelper.ViewContext.HttpContext.Session[SessionKey] = (a + b).ToString();
            return new HtmlString(string.Format("<label for=\"{0}\">{1} + {2} = ?</label> <input type=\"text\" id=\"{0}\" name=\"{0}\" autocomplete=\"off\" />", InputName, a, b));
        }

        /// <summary>Compares the posted answer with the one in Session (each challenge is good once);
        /// a wrong answer adds errorText to ModelState.</summary>
        public static bool IsCaptchaValid(this ControllerBase controller, string errorText)
        {
            HttpContextBase context = controller.ControllerContext.HttpContext;
            string expected = context.Session[SessionKey] as string;
            context.Session[SessionKey] = null;
            if (expected != null && expected == (context.Request.Form[InputName] ?? "").Trim())
            {
                return true;
            }
            controller.ViewData.ModelState.AddModelError(InputName, errorText);
            return false;
        }
    }
}

/*
 * Attribute allowed only on methods, carrying an optional API name that stays null when the
 * constructor gets no argument.
 */
using System;

namespace Tutor.UI.Web
{
  [AttributeUsage(AttributeTargets.Method)]
  public class SupportedAppBoxApiAttribute : Attribute
  {
    public string ApiName { get; private set; }

    public SupportedAppBoxApiAttribute(string apiName = null)
    {
      this.ApiName = apiName;
    }
  }
}

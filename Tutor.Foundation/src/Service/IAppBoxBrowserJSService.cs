/*
 * Calls back a JavaScript function by name, passing one argument and an error message.
 */
namespace Tutor.Foundation.Service
{
    public interface IAppBoxBrowserJSService
    {
        void ExecuteCallBackJavascriptFunction(string function, object argument, string errorMessage);
    }
}

/*
 * Exposes the module's file table under the model namespace, adding no members.
 */
using dorbenor.webcon.core.Model;
using dorbenor.webcon.core.Worker;
using Soneta.Business;
using Soneta.Business.App;
using Soneta.Business.UI;
using Soneta.KadryPlace;


namespace dorbenor.webcon.core.Model
{
    public class WebConFiles : WebConFilesModule.WebConFileTable
    {

    }

}

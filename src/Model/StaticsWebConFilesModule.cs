namespace dorbenor.webcon.core.Model;

[System.CodeDom.Compiler.GeneratedCode("Soneta.CodeGenerators", "4")]
public static class StaticsWebConFilesModule
{
    public static WebConFilesModule GetWebConFiles(this Soneta.Business.Session session)
    {
        return WebConFilesModule.GetInstance(session);
    }

    public static TResult Record<TResult>(this Soneta.Business.IRecordInvoker<WebConFile, TResult> row, System.Action<WebConFilesModule.WebConFileRecord> action)
    {
        return row.InvokeAction((System.Delegate)action, delegate (Soneta.Business.Record rec, System.Delegate act)
        {
            ((System.Action<WebConFilesModule.WebConFileRecord>)act).Invoke((WebConFilesModule.WebConFileRecord)rec);
        });
    }
}

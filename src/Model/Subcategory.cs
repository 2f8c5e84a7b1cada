/*
 * Exposes the module's subcategory row under the model namespace, unchanged.
 */
namespace dorbenor.webcon.core.Model
{
    public class Subcategory : WebConFilesModule.SubcategoryRow
    {

    }
}

/*
 * Defines the fixed list of personnel-file parts offered for selection: one entry with an empty
 * name that covers all parts, and one entry for each letter from A to E, each shown by its
 * description.
 */
namespace dorbenor.webcon.core.Model
{
    public class Category
    {
        public string Name { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// Builds a new array on each call and returns it typed as Array, so callers receive the
        /// items as objects.
        /// </summary>
        public static Array ListOfCategory()
        {
            return new Category[] {
            new Category
            {
                Name = "",
                Description = "Akta osobowe (wszystkie części A-E)"
            },
            new Category
            {
                Name = "A",
                Description = "Częsć A"
            },
            new Category
            {
                Name = "B",
                Description = "Cześć B"
            },
            new Category
            {
                Name = "C",
                Description = "Część C"
            },
            new Category
            {
                Name = "D",
                Description = "Część D"
            },
            new Category
            {
                Name = "E",
                Description = "Część E"
            }};
        }

        /// <summary>
        /// Returning Description makes lists display the description rather than the letter.
        /// </summary>
        public override string ToString()
        {
            return Description;
        }
    }
}

using System;
using System.Collections.Generic;

namespace Wellavio
{
    /// <summary>
    /// The category ids of a site or of a consumer's black list, made from a comma-separated list;
    /// an empty string gives none.
    /// </summary>
    public class Categorization
    {
        private List<int> categories;

        public Categorization(string categoriesStr)
        {
            categories = new List<int>();
            foreach (string id in categoriesStr.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                categories.Add(Convert.ToInt32(id));
            }
        }

        public List<int> GetCategories()
        {
            return categories;
        }
    }
}

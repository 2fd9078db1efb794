/*
 * Serializable implementation of IProductDict keeping every value in a plain auto-property with no
 * validation.
 */
using System;

namespace alrevan.Model
{
    [Serializable]
    public class ProductDict : IProductDict
    {
        public int DictID { get; set; }
        public int Type { get; set; }
        public string Name { get; set; }
        public int DisplayOrder { get; set; }
        public DateTime CreateDate { get; set; }
    }
}

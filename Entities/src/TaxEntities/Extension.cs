/*
 * A generic key-value pair of strings, collected in the list that Tax holds beside header, body
 * and payments.
 */
using System.ComponentModel.DataAnnotations;

namespace Entities.TaxEntities
{
    public class Extension
    {
        public string key { get; set; }

        public string value { get; set; }

    }
}

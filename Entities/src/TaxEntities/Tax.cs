/*
 * Groups one invoice: a single header plus lists of body lines, payments and extensions. The lists
 * are not initialised here, so each is null until set.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Entities.TaxEntities
{
    public class Tax
    {
        public Header header { get; set; }

        public List<Body> body { get; set; }

        public List<Payment> payments { get; set; }

        public List<Extension> extension { get; set; }
    }
}

/*
 * Holds one coding entry, with its terminology id and a value string, and its detail rows in
 * MaxaCodingDetails, which stays null until set.
 */
using System.Collections.Generic;

namespace Entities.TorredorEHRs
{
  public class MaxaCoding
  {

    public int Id { get; set; }
    public string TerminologyId { get; set; }
    public string MaxaValueFA { get; set; }
    public ICollection<MaxaCodingDetail> MaxaCodingDetails { get; set; }
  }
}

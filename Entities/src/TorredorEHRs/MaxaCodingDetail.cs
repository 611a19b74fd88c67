/*
 * Holds one code and description under a parent coding entry. MaxaCodingId carries the parent's
 * key and MaxaCoding the parent object, pairing with that parent's MaxaCodingDetails collection.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace Entities.TorredorEHRs
{
  public class MaxaCodingDetail
  {
    public int Id { get; set; }

    public int MaxaCodingId { get; set; }
    public MaxaCoding MaxaCoding { get; set; }
    public string MaxaCode { get; set; }
    public string Description { get; set; }


  }
}

/*
 * Entity with an int key and a nullable RemainKardex; null means no value, not zero.
 */
using System.ComponentModel.DataAnnotations;

namespace Entities.Salary;

public class Kardex
{
    public int Id { get; set; }
    public int? RemainKardex { get; set; }
}

/*
 * Declares an Entity Framework Core migration whose shown constructor performs no setup.
 */
using Microsoft.EntityFrameworkCore.Migrations;


namespace Data.Migrations
{
public partial class warddetails: Migration    {
	public warddetails()    {
	}
}
}

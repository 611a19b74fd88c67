using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Data.Migrations
{
    /// <inheritdoc />
    public partial class ServiceEventWebServiceMessage_1 : Migration
    {
        
    }
}

/*
 * Wraps a User entity for the user panel view.
 */
using Entities.IdentityEntities;
using Microsoft.AspNetCore.Http;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace ViewModels.Identity.Account
{
    public class UserPanelViewModel
    {
        public User User { get; set; }
    }
}

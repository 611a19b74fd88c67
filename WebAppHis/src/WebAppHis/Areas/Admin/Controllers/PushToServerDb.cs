/*
 * Holds one server name, which object initializers must set because the property is required; the
 * class has no behavior of its own.
 */
using AutoMapper;
using AutoMapper.QueryableExtensions;
using Common;
using Common.Utilities;
using Data;
using Entities.IdentityEntities;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Service;
using Service.Contracts;
using System.Net.Http.Headers;
using ViewModels;

namespace WebAppHis.Areas.Admin.Controllers
{
    public class PushToServerDb
    {
        public required string ServerName { get; set; }
    }
}

using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;
using WildlifeCamera.Helper;

namespace WildlifeCamera.Migrations
{
    [DbContext(typeof(DatabaseContext))]
    [Migration("20190408120000_DeepSleep")]
    partial class DeepSleep
    {
        /// <summary>
        /// The model after DeepSleep is the one of DatabaseContextModelSnapshot.
        /// </summary>
        public override IModel TargetModel => new DatabaseContextModelSnapshot().Model;
    }
}

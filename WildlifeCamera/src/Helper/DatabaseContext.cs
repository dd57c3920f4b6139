/*
 * Entity Framework Core context that maps the app's database entity sets onto one SQLite file,
 * whose path comes from the platform's IFileSystem dependency service. The path is resolved once
 * in the constructor. OnConfiguring later builds the connection string from it. OnModelCreating
 * hands all model configuration to Contraints.AddConstraints.
 */
using Microsoft.EntityFrameworkCore;
using WildlifeCamera.Interfaces.Native;
using WildlifeCamera.Models.Database;
using Xamarin.Forms;

namespace WildlifeCamera.Helper
{
    public class DatabaseContext : DbContext
    {
        /// <summary>
        /// Filled in the constructor and read only by OnConfiguring, which EF Core runs after
        /// construction, so each context instance opens the file resolved for it.
        /// </summary>
        private readonly string _databasePath;

        public DatabaseContext()
        {
            // Get the database path for each platform
            _databasePath = DependencyService.Get<IFileSystem>().GetDatabasePath();
        }

        public DbSet<DbDevice> DbDevice { get; set; }

        public DbSet<DbSettings> DbSettings { get; set; }

        public DbSet<DbDeviceInfos> DbDeviceInfos { get; set; }

        public DbSet<DbRecording> DbRecording { get; set; }

        public DbSet<DbPhoto> DbPhoto { get; set; }

        public DbSet<DbVideo> DbVideo { get; set; }

        public DbSet<DbTime> DbTime { get; set; }

        public DbSet<DbSystem> DbSystem { get; set; }

        public DbSet<DbFileInfo> DbFileInfos { get; set; }

        public DbSet<DbStorage> DbStorage { get; set; }

        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
        {
            optionsBuilder.UseSqlite($"Filename={_databasePath}");
        }

        protected override void OnModelCreating(ModelBuilder builder)
        {
            // The base OnModelCreating is not called here.
            Models.Database.Contraints.AddConstraints(builder);
        }
    }
}

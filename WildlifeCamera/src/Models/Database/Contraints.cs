/*
 * Adds a unique index on DbDevice.DeviceMac to an EF Core model, so two stored devices can't share
 * a MAC.
 */
using Microsoft.EntityFrameworkCore;
using System;

namespace WildlifeCamera.Models.Database
{
	public static class Contraints
	{
		public static void AddConstraints(ModelBuilder builder)
		{
			if (builder == null) throw new ArgumentNullException(nameof(builder));
			builder.Entity<DbDevice>().HasIndex(u => u.DeviceMac).IsUnique();
		}
	}
}

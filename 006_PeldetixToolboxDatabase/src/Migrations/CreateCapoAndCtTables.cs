using System;
using System.CodeDom.Compiler;
using System.Data.Entity.Infrastructure.Annotations;
using System.Data.Entity.Migrations;
using System.Data.Entity.Migrations.Builders;
using System.Data.Entity.Migrations.Infrastructure;
using System.Data.Entity.Migrations.Model;
using System.Linq.Expressions;
using System.Resources;

namespace Peldetix.Toolbox.Database.Migrations
{
	[GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
	public sealed class CreateCapoAndCtTables : DbMigration, IMigrationMetadata
	{
		private readonly ResourceManager Resources = new ResourceManager(typeof(CreateCapoAndCtTables));

		string IMigrationMetadata.Id
		{
			get { return "201704191505059_MGR4"; }
		}

		string IMigrationMetadata.Source
		{
			get { return null; }
		}

		string IMigrationMetadata.Target
		{
			get { return Resources.GetString("Target"); }
		}

		public override void Up()
		{
			CreateTable(
				"dbo.CAPOHeaders",
				c => new
					{
						Id = c.Int(nullable: false, identity: true),
						TrafoCheckId = c.Int(nullable: false),
						Guid = c.Guid(nullable: false),
						InspFilename = c.String(nullable: false, maxLength: 4000),
						InspVektor = c.String(maxLength: 4000),
						InspEvaluation = c.String(nullable: false, maxLength: 4000),
						DiffEvaluation = c.String(nullable: false, maxLength: 4000),
						ShopCreateTime = c.DateTime(nullable: false),
						ShopFilename = c.String(nullable: false, maxLength: 4000),
						ShopVektor = c.String(maxLength: 4000),
						CreateTime = c.DateTime(nullable: false),
						Version = c.String(maxLength: 4000),
					})
				.PrimaryKey(t => t.Id)
				.ForeignKey("dbo.TrafoChecks", t => t.TrafoCheckId, cascadeDelete: true)
				.Index(t => t.TrafoCheckId);
			
			CreateTable(
				"dbo.CAPOResults",
				c => new
					{
						Id = c.Int(nullable: false, identity: true),
						UMessung = c.DateTime(nullable: false),
						CAPOHeaderId = c.Int(nullable: false),
						AmountInsp = c.Double(nullable: false),
						VectorInsp = c.String(maxLength: 4000),
						InterferenceInsp = c.String(maxLength: 4000),
						CapacitanceInsp = c.String(maxLength: 4000),
						LossFactorInsp = c.String(maxLength: 4000),
						PhaseShop = c.Single(nullable: false),
						AmountShop = c.Single(nullable: false),
						VectorShop = c.String(maxLength: 4000),
						InterferenceShop = c.String(maxLength: 4000),
						PhaseDiff = c.Single(nullable: false),
						AmountDiff = c.Single(nullable: false),
						CapacitanceDiff = c.Single(nullable: false),
						LossFactorDiff = c.Single(nullable: false),
						LossFactorEval = c.Single(nullable: false),
						CapacitanceEval = c.Single(nullable: false),
						EvaluationFile = c.String(maxLength: 4000),
						InspEval = c.Boolean(nullable: false),
						ShopEval = c.Boolean(nullable: false),
						DiffEval = c.Single(nullable: false),
						Guid = c.Guid(nullable: false),
						CreateTime = c.DateTime(nullable: false),
					})
				.PrimaryKey(t => t.Id)
				.ForeignKey("dbo.CAPOHeaders", t => t.CAPOHeaderId, cascadeDelete: true)
				.Index(t => t.CAPOHeaderId);
			
			CreateTable(
				"dbo.CTHeaders",
				c => new
					{
						Id = c.Int(nullable: false, identity: true),
						TrafoCheckId = c.Int(nullable: false),
						InspCreateTime = c.DateTime(nullable: false),
						Guid = c.Guid(nullable: false),
						ShopCreateTime = c.DateTime(nullable: false),
						InspVektor = c.String(maxLength: 4000),
						InspFullVektor = c.String(maxLength: 4000),
						ShopVektor = c.String(maxLength: 4000),
						InspEvaluation = c.String(nullable: false, maxLength: 4000),
						ShopEvaluation = c.String(nullable: false, maxLength: 4000),
						DiffEvaluation = c.Boolean(nullable: false),
					})
				.PrimaryKey(t => t.Id)
				.ForeignKey("dbo.TrafoChecks", t => t.TrafoCheckId, cascadeDelete: true)
				.Index(t => t.TrafoCheckId);
			
			CreateTable(
				"dbo.CTResult",
				c => new
					{
						Id = c.Int(nullable: false, identity: true),
						SetupTapsId = c.Int(nullable: false),
						CTHeaderId = c.Int(nullable: false),
						UMessung = c.String(maxLength: 4000),
						AmountInsp = c.Double(),
						VectorInsp = c.String(maxLength: 4000),
						AmountShop = c.Double(),
						VectorShop = c.String(maxLength: 4000),
						AmountDiff = c.Double(nullable: false),
						VectorDiff = c.String(maxLength: 4000),
						Guid = c.Guid(nullable: false),
						CreateTime = c.DateTime(nullable: false),
					})
				.PrimaryKey(t => t.Id)
				.ForeignKey("dbo.SetupTaps", t => t.SetupTapsId)
				.ForeignKey("dbo.CTHeaders", t => t.CTHeaderId, cascadeDelete: true)
				.Index(t => t.CTHeaderId)
				.Index(t => t.SetupTapsId);
			
			AddColumn("dbo.TrafoChecks", "Pass", c => c.String(maxLength: 4000));
			AddForeignKey("dbo.TempSensorConfigSet", "AtosMemberId", "dbo.AtosMemberSet", "Id", cascadeDelete: true);
			AddForeignKey("dbo.TempSensorConfigSet", "DeviceId", "dbo.DeviceSet", "Id", cascadeDelete: true);
			AddForeignKey("dbo.AtosIOConfigSet", "AtosDeviceId", "dbo.AtosDeviceSet", "Id", cascadeDelete: true);
			AddForeignKey("dbo.AtosMemberSet", "AtosDeviceId", "dbo.AtosDeviceSet", "Id", cascadeDelete: true);
			AddForeignKey("dbo.AtosChannelConfigset", "AtosDeviceId", "dbo.AtosDeviceSet", "Id", cascadeDelete: true);
		}
		
		public override void Down()
		{
			DropForeignKey("dbo.AtosChannelConfigset", "AtosDeviceId", "dbo.AtosDeviceSet");
			DropForeignKey("dbo.AtosMemberSet", "AtosDeviceId", "dbo.AtosDeviceSet");
			DropForeignKey("dbo.AtosIOConfigSet", "AtosDeviceId", "dbo.AtosDeviceSet");
			DropForeignKey("dbo.TempSensorConfigSet", "DeviceId", "dbo.DeviceSet");
			DropForeignKey("dbo.TempSensorConfigSet", "AtosMemberId", "dbo.AtosMemberSet");
			DropForeignKey("dbo.CTHeaders", "TrafoCheckId", "dbo.TrafoChecks");
			DropForeignKey("dbo.CTResult", "CTHeaderId", "dbo.CTHeaders");
			DropForeignKey("dbo.CTResult", "SetupTapsId", "dbo.SetupTaps");
			DropForeignKey("dbo.CAPOHeaders", "TrafoCheckId", "dbo.TrafoChecks");
			DropForeignKey("dbo.CAPOResults", "CAPOHeaderId", "dbo.CAPOHeaders");
			DropIndex("dbo.CTResult", new[] { "SetupTapsId" });
			DropIndex("dbo.CTResult", new[] { "CTHeaderId" });
			DropIndex("dbo.CTHeaders", new[] { "TrafoCheckId" });
			DropIndex("dbo.CAPOResults", new[] { "CAPOHeaderId" });
			DropIndex("dbo.CAPOHeaders", new[] { "TrafoCheckId" });
			DropColumn("dbo.TrafoChecks", "Pass");
			DropTable("dbo.CTResult");
			DropTable("dbo.CTHeaders");
			DropTable("dbo.CAPOResults");
			DropTable("dbo.CAPOHeaders");
		}
	}
}

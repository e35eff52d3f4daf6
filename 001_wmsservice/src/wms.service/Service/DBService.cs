/*
 * Creates the databases and tables for each factory's schema with SqlSugar code-first. Every Init
 * method takes the same steps: choose a connection from the tenant attribute on one entity type,
 * create that connection's database, then initialise each listed entity's table on that same
 * connection. The methods share no state and can be called independently; within each, the
 * database must exist before its tables are built.
 */
using SqlSugar;
using wms.service.IService;
using wms.sqlsugar;

namespace wms.service.Service
{
    /// <summary>
    /// WMS突链数据库连接类
    /// </summary>
    public class DBService : IDBService
    {
        /// <summary>
        ///  Pt工厂初始化数据表
        /// </summary>
        public void InitPtDB()
        {
            // GetConnectionScopeWithAttr reads the Tenant attribute on ptBillPushinfo and returns
            // the connection configured under that id; the type serves only to pick the
            // connection, and every table below is created through it.
            var tenant = SqlSugarHelper.Db.GetConnectionScopeWithAttr<sqlsugar.model.pt.ptBillPushinfo>();
            // Creates the database named in this connection's string when it is absent; it has to
            // come before InitTables, which needs the database to exist.
            tenant.DbMaintenance.CreateDatabase();

            // InitTables creates the table mapped from each entity class if it is missing and
            // otherwise aligns the existing table with the class's columns.
            tenant.CodeFirst.InitTables<sqlsugar.model.pt.ptBaseMater>();
            tenant.CodeFirst.InitTables<sqlsugar.model.pt.ptBaseCustinfo>();
            tenant.CodeFirst.InitTables<sqlsugar.model.pt.ptSysConfig>();
            tenant.CodeFirst.InitTables<sqlsugar.model.pt.ptBaseMatgrp>();
            tenant.CodeFirst.InitTables<sqlsugar.model.pt.ptBaseSuppinfo>();
            tenant.CodeFirst.InitTables<sqlsugar.model.pt.ptBaseUnitgrp>();
            tenant.CodeFirst.InitTables<sqlsugar.model.pt.ptBaseUnitinfo>();
            tenant.CodeFirst.InitTables<sqlsugar.model.pt.ptBaseUnitrate>();
            tenant.CodeFirst.InitTables<sqlsugar.model.pt.ptBaseWarehouse>();
            tenant.CodeFirst.InitTables<sqlsugar.model.pt.ptBaseWareZone>();
            tenant.CodeFirst.InitTables<sqlsugar.model.pt.ptBaseWareLocation>();
            tenant.CodeFirst.InitTables<sqlsugar.model.pt.ptBaseWarerule>();
            // ptBaseContainer sits in sqlsugar.model rather than sqlsugar.model.pt, yet its table
            // is built through the pt connection like the rest.
            tenant.CodeFirst.InitTables<sqlsugar.model.ptBaseContainer>();
            tenant.CodeFirst.InitTables<sqlsugar.model.pt.ptBillBominfo>();
            tenant.CodeFirst.InitTables<sqlsugar.model.pt.ptBillBomsetgrp>();
            tenant.CodeFirst.InitTables<sqlsugar.model.pt.ptBillBomsetinfo>();
            tenant.CodeFirst.InitTables<sqlsugar.model.pt.ptBillDocsinfo>();
            tenant.CodeFirst.InitTables<sqlsugar.model.pt.ptBillInvinit>();
            tenant.CodeFirst.InitTables<sqlsugar.model.pt.ptBillInvnow>();
            tenant.CodeFirst.InitTables<sqlsugar.model.pt.ptBillLog>();
            // ptBillPushinfo, the type that selected the connection, gets its own table here like
            // any other entity.
            tenant.CodeFirst.InitTables<sqlsugar.model.pt.ptBillPushinfo>();
            tenant.CodeFirst.InitTables<sqlsugar.model.pt.ptBillMachinfo>();
            tenant.CodeFirst.InitTables<sqlsugar.model.pt.ptBillPboxrule>();
            tenant.CodeFirst.InitTables<sqlsugar.model.pt.ptSysJob>();
            tenant.CodeFirst.InitTables<sqlsugar.model.pt.ptSysJobApiRelation>();
            tenant.CodeFirst.InitTables<sqlsugar.model.pt.ptBillInvFlow>();
            tenant.CodeFirst.InitTables<sqlsugar.model.pt.ptBillMesmiddle>();
        }

        /// <summary>
        /// Builds the hj schema by the same steps, with the connection chosen from the attribute on
        /// the hj BillPushinfo type.
        /// </summary>
        public void InitHjDB()
        {
            var tenant = SqlSugarHelper.Db.GetConnectionScopeWithAttr<sqlsugar.model.hj.BillPushinfo>();
            tenant.DbMaintenance.CreateDatabase();
            tenant.CodeFirst.InitTables<sqlsugar.model.hj.BillPushinfo>();
            tenant.CodeFirst.InitTables<sqlsugar.model.hj.BaseContinfo>();
            tenant.CodeFirst.InitTables<sqlsugar.model.hj.BaseCustinfo>();
            tenant.CodeFirst.InitTables<sqlsugar.model.hj.BaseMatgrp>();
            tenant.CodeFirst.InitTables<sqlsugar.model.hj.BaseMatinfo>();
            tenant.CodeFirst.InitTables<sqlsugar.model.hj.BaseSuppinfo>();
            tenant.CodeFirst.InitTables<sqlsugar.model.hj.BaseUnitgrp>();
            tenant.CodeFirst.InitTables<sqlsugar.model.hj.BaseUnitinfo>();
            tenant.CodeFirst.InitTables<sqlsugar.model.hj.BaseUnitrate>();
            tenant.CodeFirst.InitTables<sqlsugar.model.hj.BaseWarearea>();
            tenant.CodeFirst.InitTables<sqlsugar.model.hj.BaseWarecell>();
            tenant.CodeFirst.InitTables<sqlsugar.model.hj.BaseWarehouse>();
            tenant.CodeFirst.InitTables<sqlsugar.model.hj.BaseWarerule>();
            tenant.CodeFirst.InitTables<sqlsugar.model.hj.BillBominfo>();
            tenant.CodeFirst.InitTables<sqlsugar.model.hj.BillBomsetgrp>();
            tenant.CodeFirst.InitTables<sqlsugar.model.hj.BillBomsetinfo>();
            tenant.CodeFirst.InitTables<sqlsugar.model.hj.BillDocsinfo>();
            tenant.CodeFirst.InitTables<sqlsugar.model.hj.BillInvflow>();
            tenant.CodeFirst.InitTables<sqlsugar.model.hj.BillInvinit>();
            tenant.CodeFirst.InitTables<sqlsugar.model.hj.BillInvnow>();
            tenant.CodeFirst.InitTables<sqlsugar.model.hj.BillLog>();
            tenant.CodeFirst.InitTables<sqlsugar.model.hj.BillMachinfo>();
            tenant.CodeFirst.InitTables<sqlsugar.model.hj.BillPboxrule>();
            // WCS_TaskInfo comes from the WCS.Entity.hj namespace rather than the sqlsugar model
            // namespace, but its table lands in the hj database because the hj connection's
            // CodeFirst creates it.
            tenant.CodeFirst.InitTables<WCS.Entity.hj.WCS_TaskInfo>();
            tenant.CodeFirst.InitTables<sqlsugar.model.hj.SysJob>();
            tenant.CodeFirst.InitTables<sqlsugar.model.hj.SysJobApiRelation>();
        }

        /// <summary>
        /// Builds the fj schema with the connection chosen from the fj BillPushinfo type; the
        /// entity names repeat those in InitHjDB but resolve to the fj namespace, so these tables
        /// go to the fj database.
        /// </summary>
        public void InitFjDB()
        {
            var tenant = SqlSugarHelper.Db.GetConnectionScopeWithAttr<sqlsugar.model.fj.BillPushinfo>();
            tenant.DbMaintenance.CreateDatabase();
            tenant.CodeFirst.InitTables<sqlsugar.model.fj.BillPushinfo>();
            tenant.CodeFirst.InitTables<sqlsugar.model.fj.BaseContinfo>();
            tenant.CodeFirst.InitTables<sqlsugar.model.fj.BaseCustinfo>();
            tenant.CodeFirst.InitTables<sqlsugar.model.fj.BaseMatgrp>();
            tenant.CodeFirst.InitTables<sqlsugar.model.fj.BaseMatinfo>();
            tenant.CodeFirst.InitTables<sqlsugar.model.fj.BaseSuppinfo>();
            tenant.CodeFirst.InitTables<sqlsugar.model.fj.BaseUnitgrp>();
            tenant.CodeFirst.InitTables<sqlsugar.model.fj.BaseUnitinfo>();
            tenant.CodeFirst.InitTables<sqlsugar.model.fj.BaseUnitrate>();
            tenant.CodeFirst.InitTables<sqlsugar.model.fj.BaseWarearea>();
            tenant.CodeFirst.InitTables<sqlsugar.model.fj.BaseWarecell>();
            tenant.CodeFirst.InitTables<sqlsugar.model.fj.BaseWarehouse>();
            tenant.CodeFirst.InitTables<sqlsugar.model.fj.BaseWarerule>();
            tenant.CodeFirst.InitTables<sqlsugar.model.fj.BillBominfo>();
            tenant.CodeFirst.InitTables<sqlsugar.model.fj.BillBomsetgrp>();
            tenant.CodeFirst.InitTables<sqlsugar.model.fj.BillBomsetinfo>();
            tenant.CodeFirst.InitTables<sqlsugar.model.fj.BillDocsinfo>();
            // BillRingPalletizingInfo is the one entity initialised here whose name does not
            // appear in InitHjDB.
            tenant.CodeFirst.InitTables<sqlsugar.model.fj.BillRingPalletizingInfo>();
        }

        /// <summary>
        /// Sx工厂初始化数据表
        /// </summary>
        public void InitSxDB()
        {
            // The connection is chosen from sxBillDocument's attribute; that type's own table is
            // created further down alongside the others.
            var tenant = SqlSugarHelper.Db.GetConnectionScopeWithAttr<sqlsugar.model.sx.sxBillDocument>();
            tenant.DbMaintenance.CreateDatabase();
            tenant.CodeFirst.InitTables<sqlsugar.model.sx.sxBaseMater>();
            tenant.CodeFirst.InitTables<sqlsugar.model.sx.sxSysConfig>();
            tenant.CodeFirst.InitTables<sqlsugar.model.sx.sxBaseMaterGroup>();
            tenant.CodeFirst.InitTables<sqlsugar.model.sx.sxBaseWarehouse>();
            tenant.CodeFirst.InitTables<sqlsugar.model.sx.sxBaseWareZone>();
            tenant.CodeFirst.InitTables<sqlsugar.model.sx.sxBaseWareLocation>();
            tenant.CodeFirst.InitTables<sqlsugar.model.sx.sxBillBarcode>();
            tenant.CodeFirst.InitTables<sqlsugar.model.sx.sxBillBomInfo>();
            tenant.CodeFirst.InitTables<sqlsugar.model.sx.sxBillDocument>();
            tenant.CodeFirst.InitTables<sqlsugar.model.sx.sxBillFeedbackPush>();
            tenant.CodeFirst.InitTables<sqlsugar.model.sx.sxBillContainer>();
            tenant.CodeFirst.InitTables<sqlsugar.model.sx.sxBillInventory>();
            tenant.CodeFirst.InitTables<sqlsugar.model.sx.sxBillMachineInfo>();
            tenant.CodeFirst.InitTables<sqlsugar.model.sx.sxBillProductPackRule>();
            tenant.CodeFirst.InitTables<sqlsugar.model.sx.sxBillTask>();
            tenant.CodeFirst.InitTables<sqlsugar.model.sx.sxBillTaskHistory>();
            tenant.CodeFirst.InitTables<sqlsugar.model.sx.sxBillWetStack>();
            tenant.CodeFirst.InitTables<sqlsugar.model.sx.sxBillWetStackDetail>();

            // The job and job-to-API relation tables are created on the same sx connection as the
            // warehouse and bill tables above.
            tenant.CodeFirst.InitTables<sqlsugar.model.sx.sxSysJob>();
            tenant.CodeFirst.InitTables<sqlsugar.model.sx.sxSysJobApiRelation>();
            tenant.CodeFirst.InitTables<sqlsugar.model.sx.sxBaseContainer>();
            tenant.CodeFirst.InitTables<sqlsugar.model.sx.sxBillInvFlow>();
        }
        /// <summary>
        /// Builds the cp schema, creating tables for the cp entity types that CPService works with.
        /// </summary>
        public void InitCpDB()
        {
            // cpBillDocument only selects the connection here; its table is created by the
            // InitTables call for it further down.
            var tenant = SqlSugarHelper.Db.GetConnectionScopeWithAttr<sqlsugar.model.cp.cpBillDocument>();
            tenant.DbMaintenance.CreateDatabase();
            tenant.CodeFirst.InitTables<sqlsugar.model.cp.cpBaseMater>();
            tenant.CodeFirst.InitTables<sqlsugar.model.cp.cpSysConfig>();
            tenant.CodeFirst.InitTables<sqlsugar.model.cp.cpBaseMaterGroup>();
            tenant.CodeFirst.InitTables<sqlsugar.model.cp.cpBaseWarehouse>();
            tenant.CodeFirst.InitTables<sqlsugar.model.cp.cpBaseWareZone>();
            tenant.CodeFirst.InitTables<sqlsugar.model.cp.cpBaseWareLocation>();
            tenant.CodeFirst.InitTables<sqlsugar.model.cp.cpBillBarcode>();
            tenant.CodeFirst.InitTables<sqlsugar.model.cp.cpBillDocument>();
            tenant.CodeFirst.InitTables<sqlsugar.model.cp.cpBillFeedbackPush>();
            tenant.CodeFirst.InitTables<sqlsugar.model.cp.cpBillContainer>();
            tenant.CodeFirst.InitTables<sqlsugar.model.cp.cpBillInventory>();
            tenant.CodeFirst.InitTables<sqlsugar.model.cp.cpBillProductPackRule>();
            tenant.CodeFirst.InitTables<sqlsugar.model.cp.cpBillTask>();
            tenant.CodeFirst.InitTables<sqlsugar.model.cp.cpBillTaskHistory>();
            tenant.CodeFirst.InitTables<sqlsugar.model.cp.cpSysJob>();
            tenant.CodeFirst.InitTables<sqlsugar.model.cp.cpSysJobApiRelation>();
            // Each table is listed explicitly, so a new cp entity gets a table only once an
            // InitTables line for it is added here.
            tenant.CodeFirst.InitTables<sqlsugar.model.cp.cpBaseContainer>();
            tenant.CodeFirst.InitTables<sqlsugar.model.cp.cpBillInvFlow>();
        }
    }
}

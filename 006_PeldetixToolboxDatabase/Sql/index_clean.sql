-- Vor TrafoCheckKeysMigration (nur SQL Server): entfernt die Indizes von TRHeaders und WRHeaders über
-- TrafoCheckId / TrafoCheckProfileId, damit die Migration TrafoCheckProfileId löschen und die Indizes
-- über TrafoCheckId neu anlegen kann.
declare @sql nvarchar(max) = N'';
select @sql = @sql + N'drop index ' + quotename(i.name) + N' on ' + quotename(schema_name(t.schema_id)) + N'.' + quotename(t.name) + N';'
from sys.indexes i
join sys.tables t on t.object_id = i.object_id
where t.name in (N'TRHeaders', N'WRHeaders')
  and i.is_primary_key = 0 and i.is_unique_constraint = 0 and i.type > 0
  and exists (select 1 from sys.index_columns ic join sys.columns c on c.object_id = ic.object_id and c.column_id = ic.column_id
              where ic.object_id = i.object_id and ic.index_id = i.index_id and c.name in (N'TrafoCheckId', N'TrafoCheckProfileId'));
exec sp_executesql @sql;

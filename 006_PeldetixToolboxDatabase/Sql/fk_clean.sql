-- Vor TrafoCheckKeysMigration (nur SQL Server): entfernt die Fremdschlüssel, die die Migration danach neu
-- anlegt, und alle, die auf TrafoChecks zeigen, damit deren Primärschlüssel neu gesetzt werden kann.
declare @sql nvarchar(max) = N'';
select @sql = @sql + N'alter table ' + quotename(schema_name(t.schema_id)) + N'.' + quotename(t.name) + N' drop constraint ' + quotename(fk.name) + N';'
from sys.foreign_keys fk
join sys.tables t on t.object_id = fk.parent_object_id
join sys.tables r on r.object_id = fk.referenced_object_id
where r.name = N'TrafoChecks'
   or (t.name = N'WRResults' and r.name = N'WRHeaders')
   or (t.name = N'TRResults' and r.name in (N'TRHeaders', N'SetupTaps'))
   or (t.name in (N'SetupTaps', N'WSPhases') and r.name = N'WindingSystems')
   or (t.name = N'VGRelaisConfigs' and r.name = N'VectorGroups')
   or (t.name in (N'WindingSystems', N'VectorGroups', N'TrafoChecks') and r.name = N'Profiles');
exec sp_executesql @sql;

-- Set 2, language PT: the Portuguese names of the rows set 1 adds that users see.

UPDATE [Roles] SET [Name] = 'Administrador' WHERE [IdRoles] = '92146e9b-5e40-4130-8b6e-00d72f684a16';
UPDATE [Department] SET [Name] = 'Geral' WHERE [IdDepartment] = '623e6c22-5f51-469d-851e-818b95d5bf33';
UPDATE [Profile] SET [Name] = 'Geral' WHERE [IdProfile] = 'f48782f5-94d3-40c3-b701-2d3d3286f649';
UPDATE [Schedules] SET [Name] = 'Horário geral' WHERE [IdSchedules] = '0c4ee874-5dfc-4f9d-8b8f-be71e65fb8af';
UPDATE [CostCenter] SET [Name] = 'Geral' WHERE [IdCostCenter] = '623e6c22-5f51-469d-851e-818b95d5bf32';
UPDATE [MovimentsType] SET [name] = 'Entrada' WHERE [IdMovimentsType] = '47dbbf47-5a16-4c7b-85eb-f85f88e83cce';
UPDATE [MovimentsType] SET [name] = 'Saída' WHERE [IdMovimentsType] = '15fdeb65-f005-4af2-bce3-b65007b2044a';
UPDATE [MovimentsType] SET [name] = 'Saída para intervalo' WHERE [IdMovimentsType] = '0570cc01-35b1-4060-a64b-dc047fcb5276';
UPDATE [MovimentsType] SET [name] = 'Entrada após intervalo' WHERE [IdMovimentsType] = 'e1129b5a-e175-4e50-8a4c-01a4f89d5a53';
UPDATE [MovimentsType] SET [name] = 'Entrada horas extra' WHERE [IdMovimentsType] = 'efbee471-0088-4938-b963-2d3ef7b63a55';
UPDATE [MovimentsType] SET [name] = 'Saída horas extra' WHERE [IdMovimentsType] = '537680e4-965b-4464-a75d-9571fca36bb5';
UPDATE [MovimentsType] SET [name] = 'Saída para serviço externo' WHERE [IdMovimentsType] = '9143b070-d77b-4109-9998-0f3fa0d3e3f6';
UPDATE [MovimentsType] SET [name] = 'Entrada após serviço externo' WHERE [IdMovimentsType] = '85c61383-cda8-4aed-a743-0a4c2c2eb03b';
UPDATE [MovimentsType] SET [name] = 'Início de tarefa' WHERE [IdMovimentsType] = '84d060d0-e5a8-45f9-b867-5f3553d9418c';
UPDATE [MovimentsType] SET [name] = 'Fim de tarefa' WHERE [IdMovimentsType] = '414bd01e-d4f4-4873-a2f2-30b748b36440';
UPDATE [MovimentsType] SET [name] = 'Acesso permitido' WHERE [IdMovimentsType] = 'f1061e7b-a31e-4488-9eef-e4672f9da46f';
UPDATE [Reasons] SET [Name] = 'Falta' WHERE [IdReasons] = '64696ecc-4ffd-4e76-b646-67b947444cbb';
UPDATE [Reasons] SET [Name] = 'Atraso' WHERE [IdReasons] = '64696ecc-4ffd-4e76-b646-67b947444cbd';
UPDATE [Reasons] SET [Name] = 'Saída antecipada' WHERE [IdReasons] = '64696ecc-4ffd-4e76-b646-67b947444cbe';
UPDATE [Reasons] SET [Name] = 'Banco de horas' WHERE [IdReasons] = 'ecc9338f-64ed-4ce0-84df-4be195cd4757';
UPDATE [Reasons] SET [Name] = 'Ausência mensal' WHERE [IdReasons] = 'de0032ab-357b-42e9-9188-d61592dbe2c5';
UPDATE [Reasons] SET [Name] = 'Falta horário fixo' WHERE [IdReasons] = '64696ecc-4ffd-4e76-b646-67b947444cbc';
UPDATE [BreaksType] SET [Name] = 'Intervalo' WHERE [IdBreaksType] = '272a6f64-53aa-4a69-bb2b-f7001d26bc4e';
UPDATE [BreaksType] SET [Name] = 'Almoço' WHERE [IdBreaksType] = '33301574-6f4b-474d-a747-8fbfe5aa3e48';
UPDATE [BreaksType] SET [Name] = 'Jantar' WHERE [IdBreaksType] = '942d8365-abda-416e-92c0-c643848a3b2e';
UPDATE [BreaksType] SET [Name] = 'Lanche' WHERE [IdBreaksType] = 'b7256fc6-0494-4b44-b4cf-edb9e15ba12a';

-- Set 4: countries, with the nationality and city the program defaults to.

INSERT INTO [Country] ([IdCountry], [Name], [CreatedAt]) VALUES ('45eebe60-f844-40e1-92d5-c1cc1527b450', 'Portugal', '2024-01-01 00:00:00');
INSERT INTO [Country] ([IdCountry], [Name], [CreatedAt]) VALUES ('924c5d60-6399-50ad-801e-6b3f30119b61', 'Espanha', '2024-01-01 00:00:00');
INSERT INTO [Country] ([IdCountry], [Name], [CreatedAt]) VALUES ('0d1e9786-d7c6-502f-9b10-75f30cc83eb5', 'França', '2024-01-01 00:00:00');
INSERT INTO [Country] ([IdCountry], [Name], [CreatedAt]) VALUES ('8619bcc4-cccd-51cc-9b2a-c79f2e561777', 'Reino Unido', '2024-01-01 00:00:00');
INSERT INTO [Country] ([IdCountry], [Name], [CreatedAt]) VALUES ('a0b01ba7-2f63-56f5-addf-0d7b002d3afa', 'Alemanha', '2024-01-01 00:00:00');
INSERT INTO [Country] ([IdCountry], [Name], [CreatedAt]) VALUES ('22db6def-f37a-5bdd-9df5-00cb90ae945a', 'Itália', '2024-01-01 00:00:00');
INSERT INTO [Country] ([IdCountry], [Name], [CreatedAt]) VALUES ('9ea04cdb-71fc-52e9-bd39-7eff6822d625', 'Brasil', '2024-01-01 00:00:00');
INSERT INTO [Country] ([IdCountry], [Name], [CreatedAt]) VALUES ('be51366d-09d6-5abb-a0ad-08dcbdbbff6d', 'Angola', '2024-01-01 00:00:00');
INSERT INTO [Country] ([IdCountry], [Name], [CreatedAt]) VALUES ('654b1402-13e8-5517-ac0e-9d838fdf6105', 'Moçambique', '2024-01-01 00:00:00');
INSERT INTO [Country] ([IdCountry], [Name], [CreatedAt]) VALUES ('ce79ba54-60a6-5837-8e21-ee61a6f43dc4', 'Cabo Verde', '2024-01-01 00:00:00');
INSERT INTO [Nationality] ([IdNationality], [Name], [CreatedAt]) VALUES ('56a231af-85fe-4511-aca6-8a823a0ee22a', 'Portuguesa', '2024-01-01 00:00:00');
INSERT INTO [City] ([IdCity], [Name], [CreatedAt]) VALUES ('34e64f4f-07a3-4723-a660-27a1eef32f0d', 'Lisboa', '2024-01-01 00:00:00');

-- The database of VelneNix, for PostgreSQL. SQL Server runs nowhere here: the stand-in in
-- stubs/SqlServer runs each stored procedure the code calls as the function of the same name in
-- these files (README, "Database"). Files load in name order, into a fresh database.
CREATE SCHEMA shared;
CREATE SCHEMA stockroom;

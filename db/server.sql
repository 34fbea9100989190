-- The product's server database, for MariaDB/MySQL: mysql < db/server.sql
CREATE DATABASE IF NOT EXISTS db_ForChk CHARACTER SET utf8mb4;
USE db_ForChk;
CREATE TABLE IF NOT EXISTS Tbl_Template (
  c_TemplateID VARCHAR(32) PRIMARY KEY,
  c_TemplateName VARCHAR(64) NOT NULL,
  c_Version VARCHAR(16) NOT NULL,
  c_Availability INT NOT NULL,   -- 1 可用 2 可更新 3 需要更新 4 不可用
  c_LocalPlugin INT NOT NULL,    -- 1: the add-in takes c_PluginName
  c_PluginName VARCHAR(64) NOT NULL,
  c_LoginFunc INT NOT NULL       -- 0: no log-on needed
);
REPLACE INTO Tbl_Template VALUES ('1', '示例大学本科毕业论文', '1.0.0', 1, 0, '格式帮', 1);
CREATE TABLE IF NOT EXISTS Tbl_Users (
  c_UserID VARCHAR(32) PRIMARY KEY,
  c_Password VARCHAR(32) NOT NULL,
  c_Licence DATE NOT NULL
);
CREATE USER IF NOT EXISTS 'forchk'@'localhost' IDENTIFIED BY 'forchk';
CREATE USER IF NOT EXISTS 'forchk'@'127.0.0.1' IDENTIFIED BY 'forchk';
GRANT SELECT, INSERT, UPDATE, DELETE ON db_ForChk.* TO 'forchk'@'localhost';
GRANT SELECT, INSERT, UPDATE, DELETE ON db_ForChk.* TO 'forchk'@'127.0.0.1';

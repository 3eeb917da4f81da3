CREATE TABLE KS2_BaseSetting_OnlineDeliveryScale(Customer_ID NVARCHAR(50), InTimeRangScale DECIMAL(18,4), OutTimeRangScale DECIMAL(18,4));
CREATE TABLE Customer(Customer_ID NVARCHAR(50), Abbrev NVARCHAR(50));
